namespace ElbeRix.Flow.Engine.Runtime.UI.Grid
{
	public class TextCell : GridCell
	{
		public bool IsEditable { get; set; }
		public string Value { get; set; }
	}
}
