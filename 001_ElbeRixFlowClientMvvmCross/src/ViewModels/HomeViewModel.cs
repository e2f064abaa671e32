/*
 * The home screen view model for a logged-in session. It builds the workflow menu, the status
 * header and the commands over a runtime session bus and a branding bus, and it reacts to
 * messenger messages for linked workflow starts, inbox refreshes, transaction status changes and
 * the closing of the offline view. Both reload paths, Reload and ReloadExecutions, refresh the
 * menu, raise property changes, rebuild the header and publish an InboxRefreshMessage, which this
 * class also subscribes to and answers with CheckSuitcases. Starting or picking up a job ends by
 * navigating to MainExecutionWrapperViewModel with job_id and THEME_COLOR and saving session
 * state. The subscription tokens are released through Kill, which PreLogoutCleanup calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Home;
using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Communication.DC;
using ElbeRix.Flow.Communication.DC.Administration.Branding;
using ElbeRix.Flow.Engine.Runtime;
using ElbeRix.Flow.Engine.Runtime.Data;
using ElbeRix.Flow.Strings;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
	public class HomeViewModel
		: LoggedInViewModelBase
	{
		/// <summary>
		/// Set once in the constructor and released in Kill, which is why it can be readonly while
		/// the other tokens are plain fields.
		/// </summary>
		private readonly MvxSubscriptionToken _linkedWorkflowToken;
		private readonly IconCacheService _iconCacheService;
        private readonly Translations _translations;
        private MvxSubscriptionToken _transactionToken;
        private MvxSubscriptionToken _offlineClosedToken;
        private MvxSubscriptionToken inboxRefreshToken;
        /// <summary>
        /// Keeps CheckSuitcases from opening a second expired-data dialog while the first is still
        /// awaiting an answer, since InboxRefreshMessage can arrive again meanwhile.
        /// </summary>
        private bool offlineDialogVisible = false;
        /// <summary>
        /// True while ReloadExecutions or Reload runs; CanReloadMenu reads it so the reload command
        /// cannot start a second reload on top of the first.
        /// </summary>
        private bool isReloading = false;
        /// <summary>
        /// Backing field for StatusViewModel; SetStatusViewModel creates it once and then refreshes
        /// the same instance in place.
        /// </summary>
        private HomeScreenHeaderViewModel _statusViewModel;

        public RuntimeSessionExceptionHandlingBus SessionBus { get; }
        public BrandingSessionExceptionHandlingBus BrandingBus { get; }
        public WorkflowMenuCollectionViewModel Menu { get; }
        public SharedTheme ActiveTheme => App.Instance.ActiveTheme;
        
        public HomeViewModel()
		{
            // SessionBus must exist before the icon cache service and the menu, because both are
            // built on it.
            SessionBus = new RuntimeSessionExceptionHandlingBus(App.State.RuntimeSession, this);
            BrandingBus = new BrandingSessionExceptionHandlingBus(App.State.BrandingSession, this);
			_iconCacheService = new IconCacheService(SessionBus);
                          
            Menu = new WorkflowMenuCollectionViewModel(SessionBus, this);
			
			// Commands are created before SetStatusViewModel runs, since the header receives
			// LoadOfflineDataCommand and would otherwise get null.
			InitializeCommands();

            // The handler is an async lambda, so the messenger does not wait for the workflow
            // start to finish.
            _linkedWorkflowToken = Mvx.Resolve<IMvxMessenger>().Subscribe<StartOrContinueWorkflowMessage>(
                async message =>
                {
                    await OnStartWorkflowMessage(message);
                }
            );

            // Read before SetStatusViewModel, because OfflineDataText dereferences _translations.
            _translations = App.Instance.State.RuntimeSession.FlowSession.Translations;

            RaisePropertyChanged("Menu");

            _transactionToken = Mvx.Resolve<IMvxMessenger>()
                                     .Subscribe<TransactionStatusChangeMessage>(HandleTransactionStatusChangeMessage);
            _offlineClosedToken = Mvx.Resolve<IMvxMessenger>()
                                     .Subscribe<OfflineViewClosedMessage>(OfflineViewClosed);
            inboxRefreshToken = Mvx.Resolve<IMvxMessenger>().Subscribe<InboxRefreshMessage>(
                async message =>
                {
                    await CheckSuitcases();
                }
            );

            SetStatusViewModel();
		}

        private void SetStatusViewModel()
        {
            // Stays false when there is no runtime session, so the header is built without
            // suitcases instead of dereferencing a missing session.
            var anySuitcases = false;
            if (App.Instance.State?.HasRuntimeSession == true)
            {
                anySuitcases = App.Instance.State.RuntimeSession.Suitcases.Any();
            }
            // The first call constructs the header, passing false as its last argument; later
            // calls use Refresh, which takes no such argument, so bindings keep the same object.
            if (_statusViewModel == null)
            {
                _statusViewModel = new HomeScreenHeaderViewModel(UserName, ServerName, OfflineDataText,
                    LoadOfflineDataCommand, OfflineViewNeedAttention, anySuitcases, false);
            }
            else
            {
                _statusViewModel.Refresh(UserName, ServerName, OfflineDataText, LoadOfflineDataCommand,
                    OfflineViewNeedAttention, anySuitcases);
            }

            RaisePropertyChanged("StatusViewModel");
        }

        private void OfflineViewClosed(OfflineViewClosedMessage msg)
        {
            // The message's ReloadMenu flag is kept in HasUpdatedSuitcases.
            HasUpdatedSuitcases = msg.ReloadMenu;
            RaisePropertyChanged("OfflineViewNeedAttention");
            SetStatusViewModel();
            // Assigned after the header is refreshed; OfflineViewNeedAttention is recomputed on
            // each read, so this copies the current state into the header.
            StatusViewModel.SuitcaseWarning = OfflineViewNeedAttention;
        }

	    private void HandleTransactionStatusChangeMessage(TransactionStatusChangeMessage msg)
        {
            // A transaction status change can turn a pending action to Failed, which changes
            // OfflineNeedsAttention, so both the binding and the header warning are updated.
            RaisePropertyChanged("OfflineViewNeedAttention");
            StatusViewModel.SuitcaseWarning = OfflineViewNeedAttention;
        }

        public event EventHandler<MvxValueEventArgs<Guid>> MenuToggled;

		/// <summary>
		/// Releases the link, inbox refresh, transaction and offline-closed subscriptions.
		/// </summary>
		public void Kill()
		{
			Mvx.Resolve<IMvxMessenger>().Unsubscribe<StartOrContinueWorkflowMessage>(_linkedWorkflowToken);
		    Mvx.Resolve<IMvxMessenger>().Unsubscribe<InboxRefreshMessage>(inboxRefreshToken);
		    Mvx.Resolve<IMvxMessenger>().Unsubscribe<TransactionStatusChangeMessage>(_transactionToken);
		    Mvx.Resolve<IMvxMessenger>().Unsubscribe<OfflineViewClosedMessage>(_offlineClosedToken);
		}

        /// <summary>
        /// Stops only the inbox refresh handling, and with it CheckSuitcases, while the other
        /// subscriptions stay active.
        /// </summary>
        public void KillInboxRefresh()
        {
            Mvx.Resolve<IMvxMessenger>().Unsubscribe<InboxRefreshMessage>(inboxRefreshToken);
        }

	    /// <summary>
	    /// Being async void, the framework does not await it; everything after the first await runs
	    /// after the override has already returned.
	    /// </summary>
	    protected override async void InitFromBundle(IMvxBundle parameters)
		{
			base.InitFromBundle(parameters);

			// A takeover bundle needs EXECUTION_IDENTITY as well, THEME_COLOR is missing when the
			// sitting was taken back; Guid.Parse throws if the identity is missing or malformed.
			if (parameters.Data.ContainsKey("TAKE_JOB"))
			{
				var executionIdentity = Guid.Parse(parameters.Data["EXECUTION_IDENTITY"]);
				// When the key is absent, themeColor is left null and passed on as such.
				parameters.Data.TryGetValue("THEME_COLOR", out var themeColor);
				// Executions are reloaded before the handed-over job is picked up, so the menu and
				// inbox reflect it.
				await ReloadExecutions();
				await ContinueHandoverWorkflow(executionIdentity, themeColor);
			}

			// The auto-reload setting is checked only when menus were already loaded.
			if(Menu.Menus.Any())
			    Menu.CheckUserForAutoReloadSetting(Menu.HasOfflineWorkflows);

            Menu.FillMenus();
            RaisePropertyChanged("Menu");
            RaisePropertyChanged("IsUncategorizedInboxVisible");
            SetStatusViewModel();
            // Reloads only for a value bool.TryParse accepts as true, for example "true" or
            // "True"; "1" fails to parse and no reload happens.
            if (parameters.Data.ContainsKey("SHOULD_RELOAD_FROM_WINDOWS") &&
                bool.TryParse(parameters.Data["SHOULD_RELOAD_FROM_WINDOWS"], out var shouldReload) && shouldReload)
		    {
		        await ReloadMenusAndExecutionsAsync();
		    }
		}

        public bool IsUncategorizedInboxVisible => Menu.IsUncategorizedInboxVisible;

        /// <summary>
        /// Reloads execution infos only; menu icons and suitcases are left alone, unlike Reload.
        /// </summary>
        public async Task ReloadExecutions()
        {
            isReloading = true;
            await Menu.ReloadExecutionInfos();
            RaisePropertyChanged("Menu");
            RaisePropertyChanged("IsUncategorizedInboxVisible");
            // This class subscribes to the same message, so publishing it leads to CheckSuitcases.
            Mvx.Resolve<IMvxMessenger>().Publish(new InboxRefreshMessage(this));
            SetStatusViewModel();
            isReloading = false;
        }

        /// <summary>
        /// Starts the reload under the progress service without awaiting it;
        /// ReloadMenusAndExecutionsAsync below is the awaited form of the same call.
        /// </summary>
        public void ReloadEverything()
        {
            Mvx.Resolve<IProgressService>().WaitFor(Reload());
        }

        public async Task ReloadMenusAndExecutionsAsync()
        {
            await Mvx.Resolve<IProgressService>().WaitFor(Reload());
        }


        /// <summary>
        /// The logo is fetched only from servers at version 6.6.0 or later; for 6.5.9 the method
        /// returns false without touching the branding bus, otherwise it returns the result of
        /// BrandingBus.Try.
        /// </summary>
        public async Task<bool> GetLogoContent(Action<Stream> logoContentAction, bool useProgressService)
	    {
	        if (SessionBus.Session.FlowSession.IsServerAtLeast(6, 6, 0))
	        {
	            return await BrandingBus.Try(
	                branding => { branding.GetLogoContent(logoContentAction); },
	                useProgressService);
	        }

            return false;
	    }

	    /// <summary>
	    /// Icons and suitcases are reloaded only when ReloadMenusAndExecutionInfos reports true;
	    /// the property changes, header rebuild and inbox refresh happen in either case.
	    /// </summary>
	    private async Task Reload()
        {
            isReloading = true;
            if (await Menu.ReloadMenusAndExecutionInfos())
            {
                // GetMenuIcons reads the suitcase list as it stands before ReloadSuitcases on the
                // next line.
                await Mvx.Resolve<IProgressService>().WaitFor(() => GetMenuIcons());
                await SessionBus.Try(session => session.ReloadSuitcases(), true);
            }
            RaisePropertyChanged("Menu");
            RaisePropertyChanged("IsUncategorizedInboxVisible");
            SetStatusViewModel();
            Mvx.Resolve<IMvxMessenger>().Publish(new InboxRefreshMessage(this));
            isReloading = false;
        }

        protected override void PreLogoutCleanup()
        {
            // Unsubscribing first keeps messenger handlers from running during logout; the view
            // closes itself only for the regular client type.
            Kill();

            if (App.ClientContext.ClientType == SharedClientType.Regular)
            {
                Close(this); // kill ourselves
            }
        }

		#region Properties

	    public string UserName => SessionBus.Session.FlowSession.UserFullName;
        public string Login => SessionBus.Session.FlowSession.Login;
        public string ServerName => SessionBus.Session.FlowSession.FlowServerContact.InstallationName;

        public bool OfflineViewNeedAttention => OfflineNeedsAttention();

        private bool OfflineNeedsAttention()
        {
            // Expired suitcases decide it at once; otherwise it is true when any pending action
            // has status Failed.
            if (AnyExpiredSuitcases())
                return true;
            
            return SessionBus.Session.PendingActions().Any(pendingAction => pendingAction.Status == PendingWorkflowActionStatus.Failed);
        }

        private bool AnyExpiredSuitcases()
        {
            if (App.Instance.State?.HasRuntimeSession != true)
                return false;
            // A suitcase with null contents counts the same as an expired one; ToList takes a
            // snapshot of the collection before Any walks it.
            return App.Instance.State.RuntimeSession.Suitcases.ToList().Any(suitcase=>suitcase.ContentsOrNull == null || suitcase.ContentsOrNull.IsExpired);

        }

        /// <summary>
        /// SetStatusViewModel writes the field directly and raises the change itself, so it
        /// bypasses this setter.
        /// </summary>
        public HomeScreenHeaderViewModel StatusViewModel
        {
            get { return _statusViewModel; }
            set
            {
                _statusViewModel = value;
                RaisePropertyChanged("StatusViewModel");
            }
        }

        public IMvxCommand ReloadMenusAndExecutionsCommand { get; private set; }
        public IMvxCommand LogoutMenuCommand { get; private set; }
        public IMvxCommand ItemSelectedCommand { get; private set; }
        public IMvxCommand ItemContextualMenuCommand { get; private set; }
        public IMvxCommand SettingsSelectedCommand { get; private set; }
        public IMvxCommand AboutSelectedCommand { get; private set; }
        public IMvxCommand LoadOfflineDataCommand { get; private set; }
        /// <summary>
        /// NoWarning is true exactly when no attention is needed, and SuitcaseWarning is its inverse.
        /// </summary>
        public bool NoWarning => !OfflineViewNeedAttention;
        public bool SuitcaseWarning => !NoWarning;

        /// <summary>
        /// CheckSuitcases also stops and restarts this timer around its dialog.
        /// </summary>
        public void StopOfflineTimer()
        {
            App.OfflinePeriodTimer.Stop();
        }

        public void StartOfflineTimer()
        {
            App.OfflinePeriodTimer.Start();
        }

        public bool HasUpdatedSuitcases { get; set; }


        private void GetMenuIcons()
        {
            // For menus with icons {a, b} and {b}, and suitcases with icons c and a, the list
            // passed on is a, b, c, together with the app's scale factors.
            var iconNames = Menu.Menus
                .SelectMany(m => m.IconStrings)
                .Concat(SessionBus.Session.Suitcases.Select(s => s.IconIdentifier)).Distinct();
            var scaleFactors = App.Instance.IconScaleFactors;
            _iconCacheService.DownloadIconsIfNeeded(iconNames.ToList(), scaleFactors);
        }

        private void GetWorkflowIcons(IEnumerable<string> iconNames)
        {
            var distinctIconNames = iconNames.Distinct();
            var scaleFactors = App.Instance.IconScaleFactors;

            _iconCacheService.DownloadIconsIfNeeded(distinctIconNames.ToList(), scaleFactors);
        }

        private async Task StartWorkflow(
            StartableWorkflowViewModel header,
            bool clearPrevious,
            ITrinketSpace startTrinkets,
            StartOrContinueWorkflowMessage workflowMessage = null)
        {
            // Clearing the locally started job first means the start below cannot resume an
            // earlier run of this workflow.
            if (clearPrevious)
            {
                await SessionBus.Try(session => session.ClearLocallyStartedJob(header.Identity), true);
            }

            Job job;
            // A fresh start with trinkets is used only when trinkets are given and the message is
            // not a continuation from an external app; every other case starts or resumes the
            // local job.
            if (startTrinkets != null && workflowMessage?.ContinueFromExternalAppMessageOrNull==null)
                job = await SessionBus.TryOrDefault(session => session.StartLocalJob(header.Identity, startTrinkets), true);
            else
                job = await SessionBus.TryOrDefault(session => session.StartOrResumeLocalJob(header.Identity), true);
            
            // TryOrDefault yields null when the call fails; if a message started this, it is kept
            // in App.StartWorkflowLinkOrNull.
            if (job != null)
            {
                // Icons are downloaded on a worker thread and awaited, so they are fetched before
                // navigation.
                await Task.Run(() => GetWorkflowIcons(job.WorkflowIcons));

                ShowViewModel<MainExecutionWrapperViewModel>(new MvxBundle(new Dictionary<string, string>
				{
					["job_id"] = job.ExecutionIdentity.ToString(),
					["THEME_COLOR"] = header.WorkflowThemeColor
				}));

                App.Instance.SaveState(SessionBus.Session);
            }
            else if(workflowMessage!=null)
                App.StartWorkflowLinkOrNull = workflowMessage;
        }

        /// <summary>
        /// Guid.Parse throws FormatException for a malformed executionId.
        /// </summary>
        public async Task StartWorkflowFromNotification(string executionId, string themeColor)
        {
            await ReloadExecutions();
            await ContinueHandoverWorkflow(Guid.Parse(executionId), themeColor);
        }

        public async Task OpenHelpRequest(string helpRequestProcessId)
        {
            await ReloadExecutions();
           await OpenHelpRequestWithProcessId(helpRequestProcessId);
        }

        /// <summary>
        /// Opens the offline data view modally without a bundle, unlike CheckSuitcases, which
        /// passes a Reload entry.
        /// </summary>
        private async Task LoadSuitCases()
        {
            await Task.Run(() =>
            {
                this.ChangePresentation(new ModalPresentationHint());
                ShowViewModel<OfflineDataViewModel>();
            });
        }

	    public async Task CheckSuitcases()
        {
            // Every condition must hold for the dialog; HavePausedOfflineWorkflows is constant
            // false here, so it never blocks it.
            if (!offlineDialogVisible &&
                Mvx.Resolve<ISyncSettingsService>().IsItTimeToAskAboutUpdate() &&
                AnyExpiredSuitcases() &&
                Mvx.Resolve<IConnectivityService>().IsConnected() &&
                !HavePausedOfflineWorkflows &&
                !InvalidSitting)
            {
                offlineDialogVisible = true;
                // The offline period timer is paused only while the dialog is open and restarted
                // once it returns.
                App.OfflinePeriodTimer.Stop();
                var dialogResult = await Mvx.Resolve<IDialogService>().ShowDialog(Translations.OfflineDataExpired, Translations.OfflineDataExpiredDescrition, Translations.Yes, Translations.No, false);
                App.OfflinePeriodTimer.Start();

                if (dialogResult)
                {
                    await Task.Run(() =>
                    {
                        this.ChangePresentation(new ModalPresentationHint());
                        ShowViewModel<OfflineDataViewModel>(new MvxBundle(new Dictionary<string, string> {{"Reload", "Reload"}}));
                        RaisePropertyChanged("OfflineViewNeedAttention");
                    });
                }
                else
                {
                    // A "No" answer records the current time with the sync settings service, which
                    // IsItTimeToAskAboutUpdate consults on later calls.
                    Mvx.Resolve<ISyncSettingsService>().UpdateLastTimeAsked(DateTime.Now);
                }

                offlineDialogVisible = false;
            }

            // Runs whether or not the dialog was shown.
            await Mvx.Resolve<ILaunchFromExternalLinkService>().ExecuteSavedWorkFlowLinkIfAny();
        }

	    public bool HavePausedOfflineWorkflows => false;

        public string OfflineDataText => _translations.OfflineData;
        public string ReloadMenuText => _translations.ReloadMenu;
        public string SettingsText => _translations.Settings;
        public string HelpText => _translations.Help;
        public string AboutText => _translations.About;
        public string LogoutText => _translations.Logout;
        public string WorkflowsText => _translations.Workflows;
        public string UserText => _translations.User;
        public string ActiveServerText => _translations.ActiveServer;

        #endregion
        #region Private methods

        private async Task ContinueHandoverWorkflow(Guid executionIdentity, string workflowThemeColor)
        {
            // PendingExecutionId is set before the reload and pick-up, so it already holds this
            // identity while they run.
            PendingExecutionId = executionIdentity;
            await SessionBus.Try(session => session.ReloadExecutions(false), true);
            var job = await SessionBus.TryOrDefault(session => session.PickUpOrResumeHandedOverJob(executionIdentity), true);
	        if(job!=null)
	        {
	            await Task.Run(() => GetWorkflowIcons(job.WorkflowIcons));
                ShowViewModel<MainExecutionWrapperViewModel>(new MvxBundle(new Dictionary<string, string>
                {
                    ["job_id"] = job.ExecutionIdentity.ToString(),
                    ["TAKE_JOB"] = string.Empty,
                    ["THEME_COLOR"] = workflowThemeColor
                }));

                // Unlike StartWorkflow, saving goes through SaveRuntimeSessionState, which does
                // nothing when HaveSession is false.
                SaveRuntimeSessionState();
		    }
		}

	    public void SaveRuntimeSessionState()
	    {
            if(HaveSession)
                App.Instance.SaveState(SessionBus.Session);
	    }

        private async Task OpenHelpRequestWithProcessId(string helpRequestProcessId)
        {
            // Help request properties are reloaded before the offline data view is opened with the
            // process id.
            await SessionBus.Try(session => session.ReloadHelpRequestProperties(), true);

            await Task.Run(() =>
            {
                ChangePresentation(new ModalPresentationHint());
                ShowViewModel<OfflineDataViewModel>(new MvxBundle(new Dictionary<string, string> { { "HelpRequestProcessId", helpRequestProcessId } }));
            });
        }

        private async Task OnRefreshExecutionsMessage()
		{
		    // Online with automatic updates enabled, it reloads execution infos; otherwise it only
		    // calls FillMenus and raises the same notifications and inbox refresh as
		    // ReloadExecutions.
		    if (Mvx.Resolve<IConnectivityService>().IsConnected() &&
		        SessionBus.Session.FlowSession.FlowClient.ClientContext.ConnectivityStatusProvider
                    .ShouldUpdateAutomatically())
			    await ReloadExecutions();
			else
			{
                Menu.FillMenus();
				RaisePropertyChanged("Menu");
			    RaisePropertyChanged("IsUncategorizedInboxVisible");
                Mvx.Resolve<IMvxMessenger>().Publish(new InboxRefreshMessage(this));
            }
		}

        private async Task OnStartWorkflowMessage(StartOrContinueWorkflowMessage message)
        {
            // External-app continuations are not handled here, so StartWorkflow below never sees
            // one from this path.
            if (message.ContinueFromExternalAppMessageOrNull != null)
                return;

            // Loads menus on demand when a link arrives before any menu is loaded.
            if (!Menu.Menus.Any())
                await Reload();

            var header = Menu.FindStartableWorkflowOrNull(message.WorkflowIdentity);
            if (header == null)
                return;

            // Each parameter becomes a StringTrinket under the same key, for example {"id": "42"}
            // gives a trinket holding "42"; the message is passed so a failed start can be stored.
            if (message.WorkFlowParameters.Any())
            {
                var trinkets = message.WorkFlowParameters.ToDictionary(
                    kv => kv.Key,
                    kv => (Trinket)new StringTrinket(kv.Value));
                await StartWorkflow(header, true, new TrinketDictionary(trinkets), message);
            }
            else
                await StartWorkflow(header, true, null);
        }

        private async Task ShowInbox(InboxMenuItemViewModel vm)
        {
            await Task.Run(()=>
            {
                // App.InboxProxy is assigned before the navigation within the same task.
                App.InboxProxy = vm.Inbox;   
                ShowViewModel<InboxViewModel>();
            });
        }

        private void InitializeCommands()
        {
            ReloadMenusAndExecutionsCommand = new AsyncCommand(
                async () => await ReloadMenusAndExecutionsAsync(),
                () => CanReloadMenu);

            // Logout stays disabled as long as an mdm configuration exists.
            LogoutMenuCommand = new MvxCommand(Logout, () => !HaveMdmConfiguration);

            ItemSelectedCommand = new AsyncCommand<object>(
                async item =>
                {
	                // Dispatches on the item's type; items of other types are ignored, and a
	                // WorkflowMenuViewModel raises MenuToggled with its Identifier.
	                if (item is StartableWorkflowViewModel)
		                await StartWorkflow((StartableWorkflowViewModel)item, false, null);
	                else if(item is InboxMenuItemViewModel)
		                await ShowInbox((InboxMenuItemViewModel)item);
	                else if(item is WorkflowMenuViewModel)
	                    MenuToggled?.Invoke(this, new MvxValueEventArgs<Guid>((item as WorkflowMenuViewModel).Identifier));
                },
                item => true
            );

            ItemContextualMenuCommand = new AsyncCommand<StartableWorkflowViewModel>(async item =>
                {
                    if (item == null) return;

                    var result = await Mvx.Resolve<IDialogService>().ShowDialog(Translations.RemoveExecution, item.Title, Translations.Remove, Translations.Cancel, true);

                    if (result)
                    {
                        SessionBus.Session.ClearLocallyStartedJob(item.Identity);
                        // The menu is reloaded only if the reload command can run now; during a
                        // reload or while offline it stays as it is until the next reload.
                        if (ReloadMenusAndExecutionsCommand.CanExecute())
                            ReloadMenusAndExecutionsCommand.Execute();
                    }
                },
                item => item?.IsRunning ?? false
            );
		    
		    SettingsSelectedCommand = new MvxCommand(() => ShowViewModel<UserSettingsViewModel>(), () => true);
            
            AboutSelectedCommand = new MvxCommand(() =>
            {
                ChangePresentation(new ModalPresentationHint());
                ShowViewModel<ViewModels.Home.AboutViewModel>();
            }, () => true);

            // LoadSuitCases runs under the progress service, which waits until the view has been
            // requested.
            LoadOfflineDataCommand = new AsyncCommand<object>(async item => { await Mvx.Resolve<IProgressService>().WaitFor(LoadSuitCases()); }, item => true);
		}

        #endregion

        /// <summary>
        /// Resolved on every read, so the logout command sees the current configuration.
        /// </summary>
        public bool HaveMdmConfiguration => Mvx.Resolve<IMdmConfigurationManagerService>().GetMdmConfigurationOrNull() != null;

        public int CurrentMenu { get; set; }

        /// <summary>
        /// A reload needs both no reload in progress and the connectivity provider reporting
        /// online.
        /// </summary>
        private bool CanReloadMenu =>
            !isReloading && SessionBus.Session.FlowSession.FlowClient.ClientContext.ConnectivityStatusProvider.IsOnline();
    }
}
