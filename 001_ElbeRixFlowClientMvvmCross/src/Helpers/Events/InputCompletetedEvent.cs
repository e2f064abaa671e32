/*
 * Event arguments carrying the next control view model to focus and the user step view model. Both
 * are set only by the constructor and are not checked for null.
 */
using System;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution;
namespace ElbeRix.Flow.Client.MvvmCross.Helpers.Events
{
	public class InputCompletetedEvent : EventArgs
	{
		public InputCompletetedEvent (ControlViewModelBase nextControlToFocus, UserStepViewModel userStepViewModel)
		{
			NextControl = nextControlToFocus;
			UserStepViewModel = userStepViewModel;
		}

		public ControlViewModelBase NextControl {
			get;
			private set;
		}

		public UserStepViewModel UserStepViewModel {
			get;
			private set;
		}
	}
}
