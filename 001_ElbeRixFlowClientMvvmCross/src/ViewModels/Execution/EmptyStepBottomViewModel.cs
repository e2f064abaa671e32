/*
 * Empty placeholder view model with only a parameterless constructor and no state.
 */
namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution
{
	public class EmptyStepBottomViewModel
	{
		public EmptyStepBottomViewModel()
		{
		}
	}
}
