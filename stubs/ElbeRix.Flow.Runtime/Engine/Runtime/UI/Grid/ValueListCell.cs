namespace ElbeRix.Flow.Engine.Runtime.UI.Grid
{
	public class ValueListCell : GridCell
	{
		public bool IsEditable { get; set; }
		public string SelectedEntryKeyOrNull { get; set; }
		public IEnumerable<ValueListEntryUnnamed> ValueListOrNull { get; set; }
	}
}
