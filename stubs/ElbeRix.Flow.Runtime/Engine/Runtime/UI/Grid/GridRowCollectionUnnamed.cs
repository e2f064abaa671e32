namespace ElbeRix.Flow.Engine.Runtime.UI.Grid
{
	public class GridRowCollectionUnnamed
	{
		public IEnumerable<GridRow> AllRows { get; set; }
		public int VisibleCount { get; set; }
		public IEnumerable<GridRow> VisibleRows { get; set; }
		public GridRow this[Guid rowId] { get { throw new NotImplementedException(); } }
	}
}
