namespace ElbeRix.Flow.Engine.Model.UI.Grid
{
	public enum GridColumnSize
	{
		Small,
		Medium,
	}
}
