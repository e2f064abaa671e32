// Stand-in for the maker's workflow engine: what the app keeps sub-tasks as.
namespace ElbeRix.Flow.Engine.Runtime
{
	public interface ISubTask
	{
	}
}
