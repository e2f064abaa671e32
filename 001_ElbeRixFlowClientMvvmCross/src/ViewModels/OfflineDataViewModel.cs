/*
 * Presents the offline data screen: downloadable suitcases and pending handovers from the runtime
 * session, and a header whose sync status follows this view model. The constructor builds the item
 * view models and reattaches downloads that are still running. It also subscribes to messenger
 * notifications that update handovers and trigger a state save. InitFromBundle then fetches icons
 * and creates the commands and the header, and it can start downloads or a help request reload
 * from bundle keys. Leaving through either close method publishes whether any suitcase brought new
 * content and drops both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Home;
using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Client.Sessions;
using ElbeRix.Flow.Client.Runtime.Suitcases;
using ElbeRix.Framework.Diagnostic;
using ElbeRix.Framework.Util;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
    /// <summary>
    /// Row and header bindings read the collections and the sync flag. Long-running work reports
    /// back through messenger messages and the PendingHandoverStatusChanged event.
    /// </summary>
    public class OfflineDataViewModel : LoggedInViewModelBase
    {
        /// <summary>
        /// Built once in the constructor from the session's suitcases; the icon refresh and the
        /// Reload downloads act on these same instances.
        /// </summary>
        public ResettableCollection<SuitCaseViewModel> SuitCases { get; private set;}
        public ResettableCollection<PendingHandoverViewModel> PendingHandovers { get; private set;}
        readonly IconCacheService iconCacheService;
        /// <summary>
        /// Both tokens are released only by ShowWorkFlows or ShowWorkFlowsWindows; until then the
        /// handlers keep running.
        /// </summary>
        MvxSubscriptionToken transactionToken;
        MvxSubscriptionToken offlineStatusToken;

        /// <summary>
        /// Sticky: once a status message reports Completed it stays true, and it is passed on when
        /// the screen closes.
        /// </summary>
        bool hasUpdatedSuitcases;
        bool isSynchronizing;
        /// <summary>
        /// Set by the first ShowWorkFlows call and never cleared, so repeated taps close the view
        /// only once.
        /// </summary>
        bool isClicked;
        public IMvxCommand WorkflowsCommand { get; set;}
        public IMvxCommand ItemSelectedCommand { get; private set; }

        public IMvxCommand RefreshHelpRequestsCommand { get; private set; }

        /// <summary>
        /// Optional callback, invoked by ReloadPendingHandoverCell after the event is raised.
        /// </summary>
        public Action OnRefreshClick;

        public bool RefreshHelpRequestsButtonVisible {
            get {
                return IsRefreshHelpRequestsButtonVisible ();
            }
        }

        /// <summary>
        /// True while RefreshHelpRequests runs; while set, the refresh button is reported as
        /// hidden.
        /// </summary>
        public bool refreshProgressRequest {
            get;
            set;
        }

        public string UserName
        {
            get { return SessionBus.Session.FlowSession.UserFullName; }
        }

        public string ServerName
        {
            get { return App.Instance.State.Session.FlowServerContact.InstallationName; }
        }

        public string WorkFlowsName
        {
            get { return App.Instance.State.Session.Translations.Workflows; }
        }

        public Communication.DC.Administration.Branding.SharedTheme ActiveTheme { get { return App.Instance.ActiveTheme; } }
        private RuntimeSessionExceptionHandlingBus SessionBus { get; }
        public BrandingSessionExceptionHandlingBus BrandingBus { get; }
        public bool ServerSupportsErrorHandling { get; private set; }

        /// <summary>
        /// Occurs when pending status change.
        /// </summary>
        public event EventHandler<PendingHandoverChangedEventArgs> PendingHandoverStatusChanged;

        public class PendingHandoverChangedEventArgs : EventArgs
        {
            public PendingHandoverViewModel ViewModel { get; set; }
        }

        public OfflineDataViewModel()
        {
            // The buses come first because the icon cache service below is built on SessionBus.
            SessionBus = new RuntimeSessionExceptionHandlingBus(App.State.RuntimeSession, this);
            BrandingBus = new BrandingSessionExceptionHandlingBus(App.State.BrandingSession, this);

            // Read once here; later feature changes on the server contact are not picked up by
            // this instance.
            ServerSupportsErrorHandling = App.State.RuntimeSession.FlowSession.FlowServerContact.ServerFeatures.HasFeature(Coding.FeatureFlags.FlowFeature.IsErrorHandlingSupported);

            iconCacheService = new IconCacheService(SessionBus);

            List<Suitcase> userSuitcases = App.Instance.State.RuntimeSession.Suitcases.ToList();
            SuitCases = new ResettableCollection<SuitCaseViewModel>(userSuitcases.Select((suitcase) => {
                return new SuitCaseViewModel(suitcase, this);
            }));

            // A download started on an earlier screen keeps its delegate in App.Instance. Pointing
            // it at the new row view model and marking the row syncing stops ItemSelectedCommand
            // from starting a second download of the same package.
            foreach(var suitCase in SuitCases)
            {
                if(App.Instance.SuitcaseDownloadDelegates.ContainsKey(suitCase.Identifier))
                {
                    App.Instance.SuitcaseDownloadDelegates[suitCase.Identifier].SetViewModel(suitCase);
                    suitCase.IsSyncronizing = true;
                }
            }

            PendingHandovers = new ResettableCollection<PendingHandoverViewModel>(App.Instance.State.RuntimeSession.PendingActions().Select((a) => {
                return new PendingHandoverViewModel (a, this);
            }));

            transactionToken = Mvx.Resolve<IMvxMessenger>().Subscribe<TransactionStatusChangeMessage>(HandleTransactionStatusChangeMessage);
            offlineStatusToken = Mvx.Resolve<IMvxMessenger>().Subscribe<SuitcaseStatusChangedMessage>(HandleOfflineStatusChangeMessage);
        }

        void HandleTransactionStatusChangeMessage(TransactionStatusChangeMessage msg)
        {
            // Matched by Identifier. Messages for handovers not in this list, such as removed
            // ones, are ignored.
            var pendingHandover = PendingHandovers.FirstOrDefault (h => h.Identifier == msg.Identifier);
            if(pendingHandover != null)
            {
                pendingHandover.RefreshStatus ();
                if (PendingHandoverStatusChanged != null)
                { 
                    PendingHandoverStatusChanged (this, new PendingHandoverChangedEventArgs { ViewModel = pendingHandover});
                }
            }
        }

        void HandleOfflineStatusChangeMessage(SuitcaseStatusChangedMessage msg)
        {
            // Recomputed from every row rather than from the message. Example: A and B are syncing
            // and A ends with Completed true; B still syncs, so nothing is saved. When B ends, the
            // flag turns false and the state is saved.
            IsSynchronizing = SuitCases.Any(s => s.IsSyncronizing);

            this.hasUpdatedSuitcases = this.hasUpdatedSuitcases || msg.Completed;

            // Saving only once no suitcase is still syncing, and any of them has brought new content,
            // avoids writing the runtime session once per package while several downloads run in
            // parallel; the last one to end may have brought none.
            if(!IsSynchronizing && this.hasUpdatedSuitcases)
            {
                this.App.SaveState(this.App.State.RuntimeSession);
            }
        }

        /// <summary>
        /// Clears the sync flag once no package still reports syncing. The header status and Back
        /// command follow that flag.
        /// </summary>
        public void IsAllSyncCanceled()
        {
            // Only ever clears the flag. If any row is still syncing, the call does nothing.
            if (!SuitCases.Any (s => s.IsSyncronizing)) {
                IsSynchronizing = false;
            }
        }

        public bool IsSynchronizing {
            get { return isSynchronizing; }
            // The header status is pushed and the change raised on every assignment, even when the
            // value is unchanged. WorkflowsCommand's can-execute also reads this flag.
            set {
                isSynchronizing = value;
                StatusViewModel.SetSyncStatus (value);
                this.RaisePropertyChanged ("IsSynchronizing");
            }
        }

        bool IsRefreshHelpRequestsButtonVisible()
        {
            // With no pending handovers Any returns false, so the button is hidden.
            if (!this.refreshProgressRequest) {
                return this.PendingHandovers.Any (p => p.HasHelpRequest);
            } else {
                return false;
            }
        }

        /// <summary>
        /// Raises change notices only; bindings then re-read the list and the visibility getter.
        /// </summary>
        public void RefreshButtonVisibilityCheck()
        {
            this.RaisePropertyChanged("PendingHandovers");
            this.RaisePropertyChanged("RefreshHelpRequestsButtonVisible");
        }

        public async Task<bool> GetLogoContent(Action<Stream> logoContentAction, bool useProgressService)
        {
            // Servers older than 6.6.0 get false without a branding call, and logoContentAction is
            // not invoked.
            if (SessionBus.Session.FlowSession.IsServerAtLeast(6, 6, 0))
            {
                return await BrandingBus.Try(
                    branding => branding.GetLogoContent(logoContentAction), useProgressService);
            }
            return false;
        }

        public HomeScreenHeaderViewModel StatusViewModel { get; private set; }

        internal void RemoveHandoverViewModel(PendingHandoverViewModel vm)
        {
            this.PendingHandovers.Remove(vm);
            // The removed handover may have been the only one with a help request, so visibility
            // is re-evaluated.
            this.RaisePropertyChanged("RefreshHelpRequestsButtonVisible");
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);

            // Started first but runs in the background; rows get their icon change notice whenever
            // the download task ends.
            this.RefreshSuitcasesAndIcons();

            // Commands must exist before the header is built, because WorkflowsCommand is passed
            // to it.
            this.InitCommands();

            if(this.SuitCases.ToList().Any(suitCase => App.Instance.State.RuntimeSession.HasPausedOfflineJobs(suitCase.Identifier))) //Alert that workflows are in progress
            {
                Mvx.Resolve<IDialogService>().ShowDialog(Translations.OfflineDataInUse, Translations.WorfkowsIsInProgress, Translations.OK);
            }

            // Built before the Reload downloads because DownloadOfflineData sets IsSynchronizing,
            // and that setter forwards to StatusViewModel.
            this.StatusViewModel = new HomeScreenHeaderViewModel(this.UserName, this.ServerName, this.WorkFlowsName,
                                                                 this.WorkflowsCommand, false, true, true);

            // Only the key's presence matters. Rows never synced (no LastSync) or expired are
            // downloaded. Rows with paused offline jobs are skipped with a dialog inside
            // DownloadOfflineData.
            if(parameters.Data.ContainsKey("Reload"))
            {
                this.SuitCases.Where(suitCase => !suitCase.LastSync.HasValue || suitCase.IsExpired).ForEach(suitCase => this.DownloadOfflineData(suitCase));
            }

            // Compared with "True", the text bool.ToString() produces for true; any other value
            // skips the reload.
            if (parameters.Data.ContainsKey ("IS_HELP_REQUEST") && parameters.Data["IS_HELP_REQUEST"] == "True") {
                RefreshHelpRequestStatuses();
            }    
        }

        void RefreshSuitcasesAndIcons()
        {
            List<Suitcase> userSuitcases = App.Instance.State.RuntimeSession.Suitcases.ToList();
            // Distinct, so an icon shared by several suitcases is requested once for all the scale
            // factors.
            List<string> iconNames = userSuitcases.Select(suitCase => suitCase.IconIdentifier).Distinct().ToList();
            IEnumerable<float> sizes = App.Instance.IconScaleFactors;

            // ContinueWith runs whether the download succeeded or failed, so rows re-read
            // IconIdentifier in both cases.
            Task.Run(() => this.iconCacheService.DownloadIconsIfNeeded(iconNames, sizes)
            ).ContinueWith(task => this.SuitCases.ForEach(suitCase => suitCase.RaisePropertyChanged("IconIdentifier")));
        }

        void InitCommands()
        {
            // The item can be a suitcase row or a handover row. A suitcase that is already syncing
            // falls into the else branch. There the handover cast gives null, so the tap is
            // ignored.
            this.ItemSelectedCommand = new MvxCommand<object>(item => {
                var suitCase = item as SuitCaseViewModel;
                if (suitCase != null && !suitCase.IsSyncronizing)
                {
                    DownloadOfflineData(suitCase);
                } else {
                    var selectedHandover = item as PendingHandoverViewModel;
                    if (selectedHandover != null) {
                        selectedHandover.ToggleAdditionalErrorInfoCommand.Execute ();
                        // Toggling the extra error info changes a row's content, so the whole
                        // collection is reset to make bound lists redraw.
                        this.PendingHandovers.NotifyReset ();
                    }
                }
            }, x=>true);

            // Closing to the workflows list is offered only while nothing is syncing.
            this.WorkflowsCommand = new MvxCommand(this.ShowWorkFlows, () => !this.IsSynchronizing);

            this.RefreshHelpRequestsCommand = new MvxCommand (RefreshHelpRequests);
        }

        static void RefreshHelpRequestStatuses()
        {
            App.Instance.State.RuntimeSession.ReloadHelpRequestProperties ();
        }

        void DownloadOfflineData(SuitCaseViewModel suitCase)
        {
            // Same check as the dialog in InitFromBundle: a package whose offline jobs are paused
            // is not downloaded again.
            if(App.Instance.State.RuntimeSession.HasPausedOfflineJobs(suitCase.Identifier))
            {
                Mvx.Resolve<IDialogService>().ShowDialog(Translations.OfflineDataInUse, Translations.WorfkowsIsInProgress, Translations.OK);
                return;
            }
            // The flag is set before the download starts, so the header shows syncing before any
            // status message arrives. HandleOfflineStatusChangeMessage clears it later.
            IsSynchronizing = true;
            suitCase.Syncronize();
        }

        void ShowWorkFlows()
        {
            if (!this.isClicked)
            {
                this.isClicked = true;

                // Subscribers learn whether any suitcase brought new content, so they can decide
                // whether to reload.
                Mvx.Resolve<IMvxMessenger>().Publish(new OfflineViewClosedMessage(this, hasUpdatedSuitcases));
                Mvx.Resolve<IMvxMessenger>().Unsubscribe<TransactionStatusChangeMessage>(transactionToken);
                Mvx.Resolve<IMvxMessenger>().Unsubscribe<SuitcaseStatusChangedMessage>(offlineStatusToken);

                this.Close(this);
            }
        }

        /// <summary>
        /// Unlike ShowWorkFlows, this path has no isClicked guard. It also opens HomeViewModel and
        /// passes the update flag as "True" or "False" under SHOULD_RELOAD_FROM_WINDOWS.
        /// </summary>
        public void ShowWorkFlowsWindows()
        {
            Mvx.Resolve<IMvxMessenger>().Publish(new OfflineViewClosedMessage(this, hasUpdatedSuitcases));
            Mvx.Resolve<IMvxMessenger>().Unsubscribe<TransactionStatusChangeMessage>(transactionToken);
            Mvx.Resolve<IMvxMessenger>().Unsubscribe<SuitcaseStatusChangedMessage>(offlineStatusToken);

            this.Close(this);

            this.ShowViewModel<HomeViewModel>(
                new Dictionary<string, string>
                    {
                        { "SHOULD_RELOAD_FROM_WINDOWS", hasUpdatedSuitcases.ToString() }
                    });
        }

        /// <summary>
        /// async void, so callers get no completion or exception. The progress flag hides the
        /// refresh button for the duration of the reload.
        /// </summary>
        async void RefreshHelpRequests()
        {
            this.refreshProgressRequest = true;
            this.RaisePropertyChanged("refreshProgressRequest");
            await RootTimeMeasurement.Measure(async measure =>
                
                    await SessionBus.Try(session => session.ReloadHelpRequestProperties(), false)
            );
            // Every help request dependent property of each handover is re-raised on the main
            // thread. Each row is then re-announced, and the updated session is saved.
            InvokeOnMainThread(()=>{
                foreach (var vm in this.PendingHandovers) {
                    vm.RaisePropertyChanged ("GetHelpRequestText");
                    vm.RaisePropertyChanged ("GetHelpRequestTextColor");
                    vm.RaisePropertyChanged ("IsHelpRequestResponseCommentVisibleForMac");
                    vm.RaisePropertyChanged ("HelpRequestResponseHeader");
                    vm.RaisePropertyChanged ("HelpRequestResponseComment");
                    vm.RaisePropertyChanged ("DeleteEnabled");
                    vm.RaisePropertyChanged ("TryAgainEnabled");
                    vm.RaisePropertyChanged ("StatusText");
                    vm.RaisePropertyChanged ("DeleteColor");
                    vm.RaisePropertyChanged ("TryAgainColor");
                    vm.RaisePropertyChanged ("StatusText");
                    this.ReloadPendingHandoverCell(vm);
                }
                App.Instance.SaveState(App.Instance.State.RuntimeSession);
            });
            this.refreshProgressRequest = false;
            this.RaisePropertyChanged("refreshProgressRequest");
        }

        /// <summary>
        /// Raises the event for views that redraw one cell, then calls the optional refresh
        /// callback; either may be unset.
        /// </summary>
        public void ReloadPendingHandoverCell(PendingHandoverViewModel pendingHandoverViewModel)
        {
            if (this.PendingHandoverStatusChanged != null)
            {
                this.PendingHandoverStatusChanged(this, new PendingHandoverChangedEventArgs { ViewModel = pendingHandoverViewModel });
            }

            if (this.OnRefreshClick != null) {
                OnRefreshClick ();
            }
        }
    }
}
