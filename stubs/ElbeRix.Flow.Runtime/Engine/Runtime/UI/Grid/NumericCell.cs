namespace ElbeRix.Flow.Engine.Runtime.UI.Grid
{
	public class NumericCell : GridCell
	{
		public bool HasValue { get; set; }
		public bool IsEditable { get; set; }
		public decimal? Value { get; set; }
	}
}
