// Stand-in for the maker's client runtime: an item of a menu, a startable workflow or an inbox.
namespace ElbeRix.Flow.Client.Runtime.Menu
{
	public abstract class WorkflowMenuItem
	{
		public abstract bool IsVisible { get; }
	}
}
