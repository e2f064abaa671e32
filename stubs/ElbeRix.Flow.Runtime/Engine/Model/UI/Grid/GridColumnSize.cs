// Stand-in for the maker's workflow engine: a grid column's width.
namespace ElbeRix.Flow.Engine.Model.UI.Grid
{
	public enum GridColumnSize
	{
		Small,
		Medium,
		Large,
	}
}
