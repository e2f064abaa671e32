namespace ElbeRix.Flow.Engine.Runtime.UI.Grid
{
	public class GridCell
	{
		public CheckboxCell AsCheck() { throw new NotImplementedException(); }
		public ComputedCell AsComputed() { throw new NotImplementedException(); }
		public NumericCell AsNumeric() { throw new NotImplementedException(); }
		public TextCell AsText() { throw new NotImplementedException(); }
		public ValueListCell AsValueList() { throw new NotImplementedException(); }
		public string CellColor { get; set; }
		public GridColumn Column { get; set; }
		public GridCell.ColumnStyle ColumnColorStyle { get; set; }
		public string ColumnTitle { get; set; }
		public string DisplayText { get; set; }
		public bool HasValue { get; set; }
		public bool IsCheck() { throw new NotImplementedException(); }
		public bool IsComputed() { throw new NotImplementedException(); }
		public bool IsNumeric() { throw new NotImplementedException(); }
		public bool IsText() { throw new NotImplementedException(); }
		public bool IsValueList() { throw new NotImplementedException(); }
		public class ColumnStyle
		{
		}
	}
}
