/*
 * Empty placeholder view model with only a parameterless constructor and no state.
 */
using ElbeRix.Flow.Engine.Runtime.Step;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution
{
	public class EmptyStepViewModel
	{

        public EmptyStepViewModel()
        {
        }
	}
}
