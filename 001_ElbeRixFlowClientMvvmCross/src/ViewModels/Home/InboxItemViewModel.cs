/*
 * Base type for inbox list rows, each supplying a title and description.
 */
namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Home
{
	public abstract class InboxItemViewModel
	{
		public abstract string Title { get; }

		public abstract string Description { get; }
	}
}
