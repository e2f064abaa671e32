// Stand-in for the maker's workflow engine: how a grid column fits text that is too long.
namespace ElbeRix.Flow.Engine.Model.UI.Grid
{
	public enum GridColumnSizeMode
	{
		Clip,
		Fit,
		Break,
	}
}
