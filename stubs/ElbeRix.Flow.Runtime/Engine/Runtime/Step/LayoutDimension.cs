// Stand-in for the maker's workflow engine: how many items a row of a user step holds.
namespace ElbeRix.Flow.Engine.Runtime.Step
{
	public enum LayoutDimension
	{
		One,
		Two,
		Four,
	}
}
