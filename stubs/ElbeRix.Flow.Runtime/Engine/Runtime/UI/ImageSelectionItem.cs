// Stand-in for the maker's workflow engine: a choice of one or more images (Template.MultiSelect).
using Newtonsoft.Json;

namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class ImageSelectionItem : InputInteractionItem
	{
		public List<ImageSelectionItemCell> Cells { get; set; } = new List<ImageSelectionItemCell>();

		[JsonIgnore]
		public IEnumerable<int> SelectedIndices => Cells.Select((c, i) => c.IsSelected ? i : -1).Where(i => i >= 0).ToList();

		public override bool IsOutputAcceptable => Cells.Any(c => c.IsSelected) || AllowEmpty;

		internal override string Output => Cells.Any(c => c.IsSelected) ? string.Join(", ", Cells.Where(c => c.IsSelected).Select(c => c.Text)) : null;

		internal override bool IsWide => true;
	}

	public class ImageSelectionItemCell
	{
		public string Url { get; set; }
		public string Text { get; set; }
		public bool IsSelected { get; set; }
	}
}
