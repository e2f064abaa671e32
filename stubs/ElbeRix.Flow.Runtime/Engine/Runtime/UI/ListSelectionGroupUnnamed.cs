namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class ListSelectionGroupUnnamed
	{
		public IEnumerable<SelectableListRow> Rows { get; set; }
		public string Text { get; set; }
	}
}
