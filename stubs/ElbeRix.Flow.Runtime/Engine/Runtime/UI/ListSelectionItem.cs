// Stand-in for the maker's workflow engine: a choice of one or more rows from a list, in groups.
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class ListSelectionItem : InputInteractionItem
	{
		public bool AutoShow { get; set; }
		public bool MultiSelect { get; set; }
		public ListSelectionRows Rows { get; set; } = new ListSelectionRows();

		public override bool IsOutputAcceptable => Rows.SelectedRows.Any() || AllowEmpty;

		internal override string Output => Rows.SelectedRows.Any() ? string.Join(", ", Rows.SelectedRows.Select(r => r.LargeText)) : null;

		internal override bool IsWide => true;
	}

	/// <summary>The rows, numbered across the groups in order.</summary>
	public class ListSelectionRows
	{
		public List<ListSelectionGroup> Groups { get; set; } = new List<ListSelectionGroup>();

		IEnumerable<SelectableListRow> AllRows => Groups.SelectMany(g => g.Rows);

		[JsonIgnore]
		public IEnumerable<SelectableListRow> SelectedRows => AllRows.Where(r => r.IsSelected);

		[JsonIgnore]
		public SelectableListRow FirstSelectedRow => SelectedRows.FirstOrDefault();

		[JsonIgnore]
		public IEnumerable<int> SelectedIndices
		{
			get => SelectedRows.Select(r => r.RowIndex).ToList();
			set
			{
				foreach (var row in AllRows)
					row.IsSelected = value.Contains(row.RowIndex);
			}
		}

		[OnDeserialized]
		void Number(StreamingContext context)
		{
			var index = 0;
			foreach (var row in AllRows)
				row.RowIndex = index++;
		}
	}

	public class ListSelectionGroup
	{
		public string Text { get; set; }
		public List<SelectableListRow> Rows { get; set; } = new List<SelectableListRow>();
	}

	public class SelectableListRow
	{
		public string LargeText { get; set; }
		public string SmallText { get; set; }
		public string Style { get; set; }
		public bool IsSelected { get; set; }

		[JsonIgnore]
		public int RowIndex { get; internal set; }
	}
}
