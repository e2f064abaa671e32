namespace ElbeRix.Flow.Engine.Runtime.UI.Grid
{
	public class CheckboxCell : GridCell
	{
		public bool IsEditable { get; set; }
		public bool Value { get; set; }
	}
}
