// Stand-in for MvvmCross 3: runs an action on the UI thread (the host supplies it).
namespace Cirrious.CrossCore.Core
{
	public interface IMvxMainThreadDispatcher
	{
		bool RequestMainThreadAction(Action action);
	}
}
