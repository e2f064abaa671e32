namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class ListSelectionRowsUnnamed
	{
		public SelectableListRow FirstSelectedRow { get; set; }
		public IEnumerable<ListSelectionGroupUnnamed> Groups { get; set; }
		public IEnumerable<int> SelectedIndices { get; set; }
		public IEnumerable<SelectableListRow> SelectedRows { get; set; }
	}
}
