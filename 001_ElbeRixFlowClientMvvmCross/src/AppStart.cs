/*
 * Picks the first screen when the app starts, based on the saved client state or on the error that
 * reading it threw. It first clears the navigation history. A failed read leads to the unconnected
 * screen with the error message. A saved runtime session leads to the home screen, or on iOS to a
 * safe-area screen first. A server contact alone leads to the enter screen, and no state at all
 * leads to the unconnected screen.
 */
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;
using System.Collections.Generic;


namespace ElbeRix.Flow.Client.MvvmCross
{
    public class AppStart : MvxNavigatingObject, IMvxAppStart
    {
        private readonly ElbeRix.Flow.Client.Runtime.Persistence.RuntimeClientStateException exception;

        public AppStart()
        {
        }

        public AppStart(ElbeRix.Flow.Client.Runtime.Persistence.RuntimeClientStateException exception)
        {
            this.exception = exception;
        }

        public async void Start(object hint = null)
        {
            ChangePresentation(new ClearHistoryPresentationHint());

            if (this.exception != null)
            {
                // The error text travels in the navigation bundle under the key
                // "RuntimeClientExceptionKey".
                ShowViewModel<UnconnectedViewModel>(new Cirrious.MvvmCross.ViewModels.MvxBundle(new Dictionary<string, string>()
            {
                { "RuntimeClientExceptionKey", this.exception.Message }
            }));
            }
            else if (App.Instance.State.HasRuntimeSession)
            {
                if (App.Instance.ClientContext.ClientType == Communication.DC.SharedClientType.iOS)
                {
                    ShowViewModel<IosEnsureSafeAreaViewModel>();
                }
                else
                {
                    // Only this branch forwards the start hint to the next view model.
                    ShowViewModel<HomeViewModel>(hint);

                }
            }
            else if (App.Instance.State.HasServerContact)
            {
                ShowViewModel<EnterViewModel>();
            }
            else
            {
                ShowViewModel<UnconnectedViewModel>();
            }

            // This runs after whichever screen was chosen, so the sync settings service resets its
            // last-asked time on every start.
            Mvx.Resolve<ISyncSettingsService>().ResetLastTimeAsked();
        }
    }
}
