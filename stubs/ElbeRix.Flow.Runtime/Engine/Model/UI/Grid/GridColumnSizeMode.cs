namespace ElbeRix.Flow.Engine.Model.UI.Grid
{
	public enum GridColumnSizeMode
	{
		Clip,
		Fit,
	}
}
