/*
 * Gives signed-in view models a shared way to react when their sitting is taken over elsewhere, to
 * sign out, and to drop back to the unconnected screen. Setting InvalidSitting to true opens a
 * countdown dialog whose two choices call TakeBackSitting or Logout. Logout asks for confirmation
 * and reopens that dialog if the user declines while the sitting is still invalid. Both sign-out
 * paths first ask for the login screen on the main thread and then end the runtime session; a
 * false result from the session call leads to the unconnected screen. Server calls run off the UI
 * thread and marshal UI work back to it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using ElbeRix.Flow.Client;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Communication;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
    /// <summary>
    /// Event arguments that carry a single int through MvxValueEventArgs.
    /// </summary>
    public class MenuToggledEventArgs : MvxValueEventArgs<int>
    {
        public MenuToggledEventArgs(int value) : base(value)
        {
        }
    }

    public abstract class LoggedInViewModelBase : ViewModelBase, ICanInvalidateSitting
    {
        private bool invalidSitting;
        /// <summary>
        /// Backs the takeover prompt; the dialog is tied to the false-to-true change.
        /// </summary>
        public bool InvalidSitting
        {
            get
            {
                return this.invalidSitting;
            }
            set
            {
                // Only a change from false to true opens the dialog, so repeated true assignments
                // while it is already set show no second dialog. The value 5 is passed as the
                // countdown argument.
                if (!this.invalidSitting && value)
                {
                    Mvx.Resolve<IDialogService>().ShowCountdownDialog(
                        this.Translations.GetInactiveSitting(),
                        this.Translations.Or,
                        this.Translations.TakeBackSitting,
                        this.Translations.Logout,
                        5,
                        this.TakeBackSitting,
                        this.Logout);
                }
                this.invalidSitting = value;
            }
        }

        /// <summary>
        /// Read from the app state on every access, so it follows the current session's
        /// translations.
        /// </summary>
        public Strings.Translations Translations => this.App.State.Session.Translations;

        public bool HaveSession => this.App.State.HasRuntimeSession;
        /// <summary>
        /// Reads RuntimeSession directly; HaveSession reports whether one is present.
        /// </summary>
        public bool IsRegisteredForPushNotifications => this.App.State.RuntimeSession.IsRegisteredForPushNotifications;

        /// <summary>
        /// Sends the device token on a thread-pool task and returns at once; any exception from the
        /// update is caught there and never reaches the caller.
        /// </summary>
        public void RegisterForPushNotifications(string token)
        {
            Task.Run(() =>
            {
                try
                {
                    this.App.State.RuntimeSession.UpdateDeviceToken(token);
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// Guid.Empty means there is no execution to reopen after the sitting is taken back.
        /// </summary>
        protected Guid PendingExecutionId { get; set; }

        /// <summary>
        /// Does nothing without a runtime session. Otherwise the server call runs on a background
        /// task, so every UI step inside it goes through the main-thread dispatcher.
        /// </summary>
        private void TakeBackSitting()
        {
            if (this.App.State.HasRuntimeSession)
            {
                Task.Run(() =>
                {
                    try
                    {
                        this.App.State.RuntimeSession.TakeBackSitting();
                        // Cleared only after the takeover call returned without throwing; a
                        // session error clears it below.
                        this.InvalidSitting = false;
                        // A pending execution wins over a plain reload: history is cleared and
                        // Home is opened with the execution's id in the bundle.
                        if (this.PendingExecutionId != Guid.Empty)
                        {
                            var gotoInternalExecution = new Dictionary<string, string>
                            {
                                { "EXECUTION_IDENTITY", this.PendingExecutionId.ToString() },
                                { "TAKE_JOB", String.Empty } // Flagit, damit das Execution-File wieder geöffnet wird. Ansonsten wird dieses wieder geschlossen.
                            };
                            // Clearing history first makes the new Home the root of the back
                            // stack.
                            ChangePresentation(new ClearHistoryPresentationHint());
                            this.ShowViewModel<HomeViewModel>(new MvxBundle(gotoInternalExecution));
                        }
                        else
                        {
                            // The as-cast yields null for any other view model, which then only
                            // has its flag cleared.
                            HomeViewModel homeViewModel = this as HomeViewModel;
                            if (homeViewModel != null)
                            {
                                // Runs on the main thread because this code is inside the
                                // background task.
                                this.InvokeOnMainThread(() => { homeViewModel.ReloadMenusAndExecutionsCommand.Execute(); });
                            }
                        }
                    }
                    catch (SessionException ex)
                    {
                        // Only MustLogout leads to sign-out; any other SessionException is shown,
                        // and the flag is cleared so that the next report of the takeover opens
                        // the countdown dialog again.
                        if (ex.Level == SessionExceptionLevel.MustLogout)
                        {
                            this.Logout();
                        }
                        else
                        {
                            this.invalidSitting = false;
                            this.InvokeOnMainThread(() => Mvx.Resolve<IErrorService>().ShowUserError(ex.Message));
                        }
                    }
                    catch (FlowClientUserMessageException ex)
                    {
                        // A failed call, such as an unreachable server, is shown as a session error
                        // is, and the next report of the takeover opens the dialog again.
                        this.invalidSitting = false;
                        this.InvokeOnMainThread(() => Mvx.Resolve<IErrorService>().ShowUserMessageException(ex));
                    }
                });
            }
        }

        /// <summary>
        /// Hier können implementierende ViewModels bereinigen, bevor der Logout gemacht wird.
        /// </summary>
        protected virtual void PreLogoutCleanup()
        {
        }

        /// <summary>
        /// Can be called from the countdown dialog, so declining here can loop back into that
        /// dialog until the user picks a way out.
        /// </summary>
        public async void Logout()
        {
            var confirmLogout = await Mvx.Resolve<IDialogService>().ShowDialog(
                    Translations.ConfirmLogout,
                    Translations.OfflineDataWillBeRemoved,
                    Translations.Logout,
                    Translations.Cancel,
                    showAsDestructive: true);
            
            // Declining while the sitting is still invalid reopens the countdown dialog directly,
            // because the setter opens it only on a false-to-true change and the flag is already
            // true.
            if (!confirmLogout)
            {
                // Wurde die Sitzung übernommen?
                if (this.invalidSitting)
                {
                    Mvx.Resolve<IDialogService>().ShowCountdownDialog(
                        Translations.GetInactiveSitting(),
                        Translations.Or,
                        Translations.TakeBackSitting,
                        Translations.Logout,
                        5,
                        this.TakeBackSitting,
                        this.Logout);
                }
            }
            else
            {
                // Cleared before sign-out so that the flag holds no stale true for the next
                // sign-in.
                this.InvalidSitting = false;
                this.PreLogoutCleanup();

                // The singleton main-thread dispatcher doubles as view dispatcher, so navigation
                // can be requested from any thread.
                var viewDispatcher = (IMvxViewDispatcher)MvxSingleton<IMvxMainThreadDispatcher>.Instance;
                viewDispatcher.RequestMainThreadAction(delegate
                {
                    // Zur Anmeldeseite wechseln.
                    viewDispatcher.ChangePresentation(new ClearHistoryPresentationHint());
                    
                    // The OPENID_LOGOUT key is passed with an empty value; EnterViewModel receives
                    // it as a flag.
                    var bundle = new MvxBundle(new Dictionary<string, string> {{"OPENID_LOGOUT", String.Empty}});
                    this.ShowViewModel<EnterViewModel>(bundle);
                });

                // Sicherstellen, dass die Sitzung aufgeräumt wird.
                var exceptionHandler = new RuntimeSessionExceptionHandlingBus(this.App.State.RuntimeSession, this);
                // The session log-out runs after the navigation request, so the login screen can
                // appear while the session is ended. Try's result is negated, so a false result
                // counts as unauthenticated.
                var wasUnauthenticated = !await exceptionHandler.Try(x => x.LogOut(), true);

                // Sicherstellen, dass der angezeigte Benutzer ausgetragen wird.
                App.Instance.SaveState(App.Instance.State.ServerContact);
                // Taken only when the log-out attempt did not succeed; the user then lands on the
                // unconnected screen.
                if (wasUnauthenticated)
                {
                    this.DisconnectWithException();
                }
            }
        }

        /// <summary>
        /// Same sign-out as a confirmed Logout, but without asking and without touching
        /// InvalidSitting; here PreLogoutCleanup runs inside the main-thread action.
        /// </summary>
        public async void ThrowMeOut()
        {
            var viewDispatcher = (IMvxViewDispatcher)MvxSingleton<IMvxMainThreadDispatcher>.Instance;
            viewDispatcher.RequestMainThreadAction(delegate
            {
                this.PreLogoutCleanup();
                viewDispatcher.ChangePresentation(new ClearHistoryPresentationHint());
                viewDispatcher.ShowViewModel(new MvxViewModelRequest(typeof(EnterViewModel), new MvxBundle(new Dictionary<string, string> { { "OPENID_LOGOUT", String.Empty } }), null, null));
            });

            // Sicherstellen, dass die Sitzung aufgeräumt wird.
            var exceptionHandler = new RuntimeSessionExceptionHandlingBus(this.App.State.RuntimeSession, this);
            // A false result from Try leads to the unconnected screen, as in Logout.
            var wasUnauthenticated = !await exceptionHandler.Try(x => x.LogOut(), true);

            // Sicherstellen, dass der angezeigte Benutzer ausgetragen wird.
            App.Instance.SaveState(App.Instance.State.ServerContact);
            if (wasUnauthenticated)
            {
                this.DisconnectWithException();
            }
        }

        /// <summary>
        /// Awaits sign-out in the resolved OpenID authentication service.
        /// </summary>
        private async Task SignOutOpenId()
        {
            await Mvx.Resolve<IOpenIdAuthenticationService>().Logout();
        }

        /// <summary>
        /// Clears history and shows the unconnected screen with no parameters.
        /// </summary>
        public void DisconnectFromServer()
        {
            var viewDispatcher = (IMvxViewDispatcher)MvxSingleton<IMvxMainThreadDispatcher>.Instance;
            viewDispatcher.RequestMainThreadAction(delegate
            {
                // Bundle zurücksetzen. Die Runtime-Settings werden z.b. im Hauptmenü gelöscht. => Hierzu muss über die Hauptseite navigiert werden
                viewDispatcher.ChangePresentation(new ClearHistoryPresentationHint());
                this.ShowViewModel<UnconnectedViewModel>();
            });
        }

        /// <summary>
        /// Like DisconnectFromServer, but passes the timeout message under the
        /// FlowClientUserMessageException key to the unconnected screen.
        /// </summary>
        private void DisconnectWithException()
        {
            var viewDispatcher = (IMvxViewDispatcher)MvxSingleton<IMvxMainThreadDispatcher>.Instance;
            viewDispatcher.RequestMainThreadAction(() =>
            {
                // Bundle zurücksetzen. Die Runtime-Settings werden z.b. im Hauptmenü gelöscht. => Hierzu muss über die Hauptseite navigiert werden
                viewDispatcher.ChangePresentation(new ClearHistoryPresentationHint());
                // The dictionary becomes the navigation parameters of UnconnectedViewModel.
                this.ShowViewModel<UnconnectedViewModel>(new Dictionary<string, string>{{
                    "FlowClientUserMessageException", 
                    "The server could not be reached, function timed out"
                }});
            });
        }
    }
}
