namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class GridItem : InputInteractionItem
	{
		public bool AllowAdd { get; set; }
		public bool AllowDelete { get; set; }
		public GridRow AppendRow() { throw new NotImplementedException(); }
		public IReadOnlyList<GridColumn> Columns { get; set; }
		public void DeleteRow(Guid currentRowId) { throw new NotImplementedException(); }
		public bool IsSelectable { get; set; }
		public bool MultiSelect { get; set; }
		public string Prompt { get; set; }
		public GridRowCollectionUnnamed Rows { get; set; }
		public object Style { get; set; }
	}
}
