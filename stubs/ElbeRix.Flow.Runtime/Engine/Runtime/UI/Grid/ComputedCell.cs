namespace ElbeRix.Flow.Engine.Runtime.UI.Grid
{
	public class ComputedCell : GridCell
	{
		public string DisplayText { get; set; }
	}
}
