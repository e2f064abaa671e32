// Stand-in for the maker's workflow engine: a list to read, in groups; a row may link to a web page.
using Newtonsoft.Json;

namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class ListPresentationItem : InteractionItem
	{
		public string Prompt { get; set; }

		/// <summary>A list without groups is one group without text.</summary>
		public List<ListPresentationGroup> Groups { get; set; } = new List<ListPresentationGroup>();

		[JsonIgnore]
		public bool HasGroups => Groups.Any(g => g.Text != null);

		[JsonIgnore]
		public IEnumerable<NonSelectableListRow> AllRows => Groups.SelectMany(g => g.Rows);

		internal override bool IsWide => true;
	}

	public class ListPresentationGroup
	{
		public string Text { get; set; }
		public List<NonSelectableListRow> Rows { get; set; } = new List<NonSelectableListRow>();
	}

	public class NonSelectableListRow
	{
		public string LargeText { get; set; }
		public string SmallText { get; set; }
		public string Hyperlink { get; set; }
		public string Style { get; set; }
	}
}
