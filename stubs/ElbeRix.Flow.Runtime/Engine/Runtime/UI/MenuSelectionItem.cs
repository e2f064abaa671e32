// Stand-in for the maker's workflow engine: a choice of one row from a menu.
namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class MenuSelectionItem : InputInteractionItem
	{
		/// <summary>Row 0 is a blank placeholder that counts as no choice.</summary>
		public bool HasEmptyOption { get; set; }

		public List<MenuRow> Rows { get; set; } = new List<MenuRow>();

		/// <summary>-1: nothing chosen.</summary>
		public int SelectedIndex { get; set; }

		bool HasChoice => SelectedIndex >= (HasEmptyOption ? 1 : 0) && SelectedIndex < Rows.Count;

		public override bool IsOutputAcceptable => HasChoice || AllowEmpty;

		internal override string Output => HasChoice ? Rows[SelectedIndex].DisplayText : null;

		internal override void Fill(string value) => SelectedIndex = Rows.FindIndex(r => r.DisplayText == value);
	}

	public class MenuRow
	{
		public string DisplayText { get; set; }
	}
}
