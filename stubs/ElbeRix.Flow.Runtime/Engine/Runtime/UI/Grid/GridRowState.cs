namespace ElbeRix.Flow.Engine.Runtime.UI.Grid
{
	public enum GridRowState
	{
		Added,
	}
}
