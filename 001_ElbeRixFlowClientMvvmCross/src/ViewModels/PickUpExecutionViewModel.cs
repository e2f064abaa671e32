/*
 * Routes the user after a push notification. One command opens the notified execution on the home
 * screen when a runtime session exists, and otherwise falls back to the enter or unconnected
 * screen. The other command clears history and opens offline data, flagged as a help request.
 */
using System.Collections.Generic;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Plugins.Messenger;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using Cirrious.MvvmCross.Plugins.File;
using ElbeRix.Flow.Client.Runtime;
using Cirrious.CrossCore;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
	public class PickUpExecutionViewModel: ViewModelBase
	{
		#region properties

		public IMvxCommand TryLoadExecutionCommand { get; private set; }
		public IMvxCommand TryShowHelpRequestCommand { get; private set; }

		public PickUpExecutionViewModel ()
		{
			#region Command Definitions

			TryLoadExecutionCommand = new MvxCommand<PushNotificationParameters>((pushParameters) => {
				// The session check comes first. With a session, home opens with the execution id,
				// theme color and an empty take-job entry; without one, server contact decides
				// between the enter and unconnected screens.
				if (App.Instance.State.HasRuntimeSession){
					//Pack parameters into bundle
					var param = new Dictionary<string,string>() { { "EXECUTION_IDENTITY", pushParameters.ExecutionId },
																			{ "THEME_COLOR", pushParameters.ThemeColor },
																			{ "TAKE_JOB", string.Empty }
					};

					ChangePresentation(new ClearHistoryPresentationHint());
					ShowViewModel<HomeViewModel>(new MvxBundle(param));
				}else if (App.Instance.State.HasServerContact)
					ShowViewModel<EnterViewModel>();
				else
					ShowViewModel<UnconnectedViewModel>();

			});

			// This command runs whatever the session state.
			TryShowHelpRequestCommand = new MvxCommand<PushNotificationParameters>((pushParameters) => {
				//Pack parameters into bundle
				var param = new Dictionary<string,string>() { { "IS_HELP_REQUEST", pushParameters.IsHelpRequest.ToString() }
				};

				ChangePresentation(new ClearHistoryPresentationHint());
				ShowViewModel<OfflineDataViewModel>(new MvxBundle(param));		
			});

			#endregion
		}

		#endregion
	}
}
