// Stand-in for the maker's workflow engine: whether a grid row came with the definition, was added or was deleted.
namespace ElbeRix.Flow.Engine.Runtime.UI.Grid
{
	public enum GridRowState
	{
		Unchanged,
		Added,
		Deleted,
	}
}
