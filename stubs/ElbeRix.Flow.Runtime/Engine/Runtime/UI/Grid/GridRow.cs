namespace ElbeRix.Flow.Engine.Runtime.UI.Grid
{
	public class GridRow : IEnumerable<GridCell>
	{
		public IEnumerator<GridCell> GetEnumerator() { throw new NotImplementedException(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
		public Guid Identifier { get; set; }
		public bool IsReadOnly { get; set; }
		public bool IsSelected { get; set; }
		public GridRowState State { get; set; }
		public string Style { get; set; }
		public GridCell this[int columnIndex] { get { throw new NotImplementedException(); } }
		public void UpdateRowStyle(object value) { throw new NotImplementedException(); }
	}
}
