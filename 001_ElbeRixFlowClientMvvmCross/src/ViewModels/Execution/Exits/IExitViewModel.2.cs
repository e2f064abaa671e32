/*
 * Exposes a settable IsLast flag for an exit view model.
 */
namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Exits
{
	public interface IExitViewModel
	{
		bool IsLast { get; set; }
	}
}
