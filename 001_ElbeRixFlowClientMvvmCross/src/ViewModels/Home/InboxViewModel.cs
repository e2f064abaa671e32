/*
 * Builds and maintains the displayed list for one inbox of resumable workflows. Each rebuild turns
 * the inbox's workflows into execution rows, with header rows mixed in for some sort modes. A
 * rebuild happens when the sort mode changes, when a reload method is called, or when an
 * InboxRefreshMessage arrives. The sort commands all go through the SortedBy setter, which toggles
 * the mode and then refills Items, while a non-empty SearchText replaces the sorted result with
 * plain search matches. Selecting a row takes its workflow through the session bus, prefetches
 * icons, navigates to the execution view and saves state. Kill must be called to end the messenger
 * subscription opened in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Client.Runtime.Menu;
using ElbeRix.Framework.Util;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Home
{
    public class InboxViewModel : LoggedInViewModelBase
    {
        /// <summary>
        /// Holds the InboxRefreshMessage subscription so that Kill can unsubscribe it later.
        /// </summary>
        private MvxSubscriptionToken token;

        /// <summary>
        /// Backing value of SortedBy. Internal code writes it directly wherever the setter's toggle
        /// behaviour must be avoided.
        /// </summary>
        private InboxSortedBy sortedBy = InboxSortedBy.Default;

        private string IconString
        {
            // Null when no inbox is set, which IconIdentifier relies on to skip the icon storage
            // lookup.
            get { return Inbox?.IconString; }
        }

        public InboxViewModel()
        {
            this.Items = new ResettableCollection<InboxItemViewModel>();
            this.SessionBus = new RuntimeSessionExceptionHandlingBus(App.Instance.State.RuntimeSession, this);
            this.InitializeCommands();

            // Each refresh message re-reads the connectivity policy and refills the list through
            // RefreshInbox.
            this.token = Mvx.Resolve<IMvxMessenger>().Subscribe<InboxRefreshMessage>(
                async (message) =>
                {
                    await this.RefreshInbox();
                });
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);

            if (App.Instance.InboxProxy != null)
            {
                this.Inbox = App.Instance.InboxProxy;
                // Assigning Default while the field already holds Default resets it to Default
                // through the toggle, so this line mainly triggers the first FillInbox.
                this.SortedBy = InboxSortedBy.Default;
            }
        }

        public void Kill()
        {
            // Must be called when the view model is discarded, or refresh messages keep reaching
            // it.
            Mvx.Resolve<IMvxMessenger>().Unsubscribe<InboxRefreshMessage>(this.token);
        }

        public IMvxCommand ItemSelectedCommand { get; private set; }
        public IMvxCommand SortByImportanceCommand { get; private set; }
        public IMvxCommand SortByStarredCommand { get; private set; }
        public IMvxCommand SortByDateAscCommand { get; private set; }
        public IMvxCommand SortByDateDescCommand { get; private set; }
        public IMvxCommand SortyByDefaultCommand { get; private set; }
        public IMvxCommand CloseInboxCommand { get; private set; }
        public Inbox Inbox { get; private set; }
        public ResettableCollection<InboxItemViewModel> Items { get; set; }

        public IEnumerable<DateTime> TimeStamps
        {
            get
            {
                // Distinct full DateTime values, not calendar days, so two items on the same day
                // at different times give two entries.
                return (this.Inbox.ResumableWorkflows).Select(w => w.Timestamp).Distinct();
            }
        }

        public int ItemsCount
        {
            get
            {
                // Header rows are also in Items, so only execution rows are counted.
                return this.Items.Count(i => i is InboxExecutionViewModel);
            }
        }

        public string Title
        {
            get
            {
                return this.Inbox.Title;
            }
        }

        public string Description
        {
            get
            {
                return this.Inbox.Description;
            }
        }

        public int BadgeValue
        {
            get
            {
                // Counts unconsumed execution rows of the current list, so it follows search and
                // single-date filtering. FillInbox raises a change for it after every rebuild.
                return this.Items.OfType<InboxExecutionViewModel>().Where(e => !e.IsConsumed).Count();
            }
        }

        public string BadgeBackColor
        {
            get
            {
                return "#FFFFFF";
            }
        }

        public string BadgeStrokeColor
        {
            get
            {
                // Without a theme colour the stroke falls back to white, the same as the
                // background.
                if (string.IsNullOrEmpty(this.InboxThemeColor))
                {
                    return "#FFFFFF";
                }

                // Darkens the theme colour by 0.15. The text colour below uses 0.3, so it stays
                // darker than the stroke.
                return ColorCalculations.ChangeColorBrightness(this.InboxThemeColor, -0.15f);
            }
        }

        public string BadgeTextColor
        {
            get
            {
                if (string.IsNullOrEmpty(this.InboxThemeColor))
                {
                    return "#FFFFFF";
                }

                return ColorCalculations.ChangeColorBrightness(this.InboxThemeColor, -0.3f);
            }
        }

        public bool IsEnabled => true;

        public string InboxThemeColor => this.Inbox.ThemeColor;

        public string SearchText { get; set; }

        public IconSpec IconSpec
        {
            get
            {
                return new IconSpec(this.IconString, InboxExecutionViewModel.TABLET_INBOX_ICON_SCALE);
            }
        }

        public string IconIdentifier
        {
            get 
            { 
                if (IconString == null)
                {
                    return null;
                }
                // Asks icon storage for the platform path of the inbox icon at the tablet inbox
                // scale, the same scale IconSpec uses.
                return App.Instance.IconStorage.GetNativeIconPath(IconString, InboxExecutionViewModel.TABLET_INBOX_ICON_SCALE);
            }
        }

        /// <summary>
        /// Used only by the SingleDate mode. It is set by ReloadInboxForDate, or defaulted to now
        /// on first use.
        /// </summary>
        public DateTime? SelectedDate { get; private set; }

        public InboxSortedBy SortedBy
        {
            get
            {
                return this.sortedBy;
            }

            // Assigning the mode already in use switches back to Default. For example, with
            // DateAsc active, running SortByDateAscCommand again gives Default. Every assignment
            // refills the list, even an unchanged one.
            set
            {
                if (this.sortedBy == value)
                {
                    this.sortedBy = InboxSortedBy.Default;
                }
                else
                {
                    this.sortedBy = value;
                }

                this.FillInbox(this.sortedBy);
            }
        }

        public bool IsSortedByDateAsc
        {
            get
            {
                return this.SortedBy == InboxSortedBy.DateAsc;
            }
        }

        public bool IsSortedByDateDesc
        {
            get
            {
                return this.SortedBy == InboxSortedBy.DateDesc;
            }
        }

        public bool IsSortedByImportance
        {
            get
            {
                return this.SortedBy == InboxSortedBy.Importance;
            }
        }

        public bool IsSortedByStarred
        {
            get
            {
                return this.SortedBy == InboxSortedBy.Starred;
            }
        }

        public bool IsSortedBySingleDate
        {
            get
            {
                return this.SortedBy == InboxSortedBy.SingleDate;
            }
        }

        public bool IsSortedByDefault
        {
            get
            {
                return this.SortedBy == InboxSortedBy.Default;
            }
        }

        public string DateText => this.Translations.Date;

        public string CalendarText => this.Translations.Calendar;

        public string FavsText => this.Translations.Favs;

        public string PrioText => this.Translations.Prio;

        public void ReloadInboxForDate(DateTime selectedDate)
        {
            this.SelectedDate = selectedDate;
            // Written to the field rather than through SortedBy, because when SingleDate is
            // already active the setter would toggle it back to Default.
            this.sortedBy = InboxSortedBy.SingleDate;
            this.FillInbox(this.sortedBy);
        }

        public void ReloadInbox()
        {
            // Passing the current mode through the property setter hits the toggle branch. A
            // non-Default mode falls back to Default, while Default stays Default.
            this.FillInbox(this.SortedBy);
        }

        private RuntimeSessionExceptionHandlingBus SessionBus { get; set; }

        private void InitializeCommands()
        {
            this.ItemSelectedCommand = new AsyncCommand<InboxExecutionViewModel>(
                async (vm) => await this.StartInboxItem(vm),
                (vm) => this.CanStartInboxItem(vm));

            this.SortByDateAscCommand = new MvxCommand(() => { this.SortedBy = InboxSortedBy.DateAsc; });
            this.SortByDateDescCommand = new MvxCommand(() => { this.SortedBy = InboxSortedBy.DateDesc; });
            this.SortByImportanceCommand = new MvxCommand(() => { this.SortedBy = InboxSortedBy.Importance; });
            this.SortByStarredCommand = new MvxCommand(() => { this.SortedBy = InboxSortedBy.Starred; });
            this.SortyByDefaultCommand = new MvxCommand(() => { this.SortedBy = InboxSortedBy.Default; });
            this.CloseInboxCommand = new MvxCommand(() => { this.Close(this); });
        }

        private bool CanStartInboxItem(InboxItemViewModel vm)
        {
            // Header rows are never startable. Execution rows defer to their own IsEnabled.
            return vm is InboxExecutionViewModel ? (vm as InboxExecutionViewModel).IsEnabled : false;
        }

        private void GetWorkflowIcons(IEnumerable<string> iconNames)
        {
            // Duplicate icon names across workflows are collapsed before downloading at every
            // scale factor the app uses.
            var uniqueIcons = iconNames.Distinct();
            var scaleFactors = App.Instance.IconScaleFactors;
            var iconHelper = new IconCacheService(this.SessionBus);
            iconHelper.DownloadIconsIfNeeded(uniqueIcons.ToList(), scaleFactors);
        }

        private async Task StartInboxItem(InboxExecutionViewModel vm)
        {
            // TryOrDefault yields null when taking the workflow fails, and then nothing else
            // happens.
            var job = await this.SessionBus.TryOrDefault<Job>(session => vm.ResumableWorkflow.Take(session), true);

            if (job != null)
            {
                // Icons are downloaded on a thread-pool thread before navigating, and the
                // navigation waits for that download to finish.
                await Task.Run(() => this.GetWorkflowIcons(job.WorkflowIcons));
                // The execution view receives the job identity and the row's theme colour as
                // string bundle entries.
                this.ShowViewModel<MainExecutionWrapperViewModel>(new MvxBundle(new Dictionary<string, string> {
                { "job_id", job.ExecutionIdentity.ToString() },
                { "THEME_COLOR", vm.WorkflowThemeColor }
                }));

                // State is saved only after a job was taken successfully.
                App.Instance.SaveState(App.Instance.State.RuntimeSession);
            }
        }

        private async Task RefreshInbox()
        {
            var connectivityStatus = this.SessionBus.Session.FlowSession.FlowClient.ClientContext.ConnectivityStatusProvider;

            // The server reload runs only when the connectivity provider allows automatic updates.
            // In every case the list is then rebuilt from whatever data the session holds.
            if (connectivityStatus.ShouldUpdateAutomatically())
            {
                await this.SessionBus.Try(session => session.ReloadExecutions(false), false);
            }

            // Uses the field, not SortedBy, so a refresh keeps the current mode instead of
            // toggling it.
            this.FillInbox(this.sortedBy);
        }

        private void FillInbox(InboxSortedBy sortOrder)
        {
            // The sort methods return lazy sequences, so the workflows are actually read when
            // Items.Reset enumerates them.
            IEnumerable<InboxItemViewModel> resumableWorkflows;
            switch (sortOrder)
            {
                case InboxSortedBy.DateAsc:
                    resumableWorkflows = this.SortByDateAsc();
                    break;
                case InboxSortedBy.DateDesc:
                    resumableWorkflows = this.SortByDateDesc();
                    break;
                case InboxSortedBy.Importance:
                    resumableWorkflows = this.SortByImportance();
                    break;
                case InboxSortedBy.Starred:
                    resumableWorkflows = this.SortByStarred();
                    break;
                case InboxSortedBy.SingleDate:
                    resumableWorkflows = this.SortBySingleDate();
                    break;
                default:
                    resumableWorkflows = this.SortDefault();
                    break;
            }

            // A non-blank search replaces the sorted sequence entirely. Matches appear in inbox
            // order, without headers, and ignore the sort mode and the selected date.
            if (!string.IsNullOrWhiteSpace(this.SearchText))
            {
                resumableWorkflows = SearchInbox(this.SearchText);
            }

            this.Items.Reset(resumableWorkflows);
            // BadgeValue is computed from Items, so bindings must be told that it may have changed
            // after the reset.
            this.RaisePropertyChanged("BadgeValue");
            // The order may have changed, so the properties derived from it are raised too.
            this.RaisePropertyChanged("SortedBy");
            this.RaisePropertyChanged("IsSortedByDateAsc");
            this.RaisePropertyChanged("IsSortedByDateDesc");
            this.RaisePropertyChanged("IsSortedByImportance");
            this.RaisePropertyChanged("IsSortedByStarred");
            this.RaisePropertyChanged("IsSortedBySingleDate");
            this.RaisePropertyChanged("IsSortedByDefault");
        }

        private IEnumerable<InboxItemViewModel> SortBySingleDate()
        {
            // Falls back to today when no date was chosen. The value stays stored for later
            // refreshes.
            if (this.SelectedDate == null)
            {
                this.SelectedDate = DateTime.Now;
            }

            // Only the calendar day is compared, so any time on the selected day matches. The
            // lambda reads SelectedDate when the sequence is enumerated, not when it is built.
            return this.Inbox.ResumableWorkflows
                .Where(w => w.Timestamp.Date == this.SelectedDate.Value.Date)
                .Select(w => new InboxExecutionViewModel(w, this.Translations));
        }

        private IEnumerable<InboxItemViewModel> SortByImportance()
        {
            // Important workflows come first, then a blank header as a divider, then the rest. For
            // example, A(important), B, C(important) becomes A, C, header, B.
            foreach (var w in
                this.Inbox.ResumableWorkflows
                .Where(w => w.IsImportant))
            {
                yield return new InboxExecutionViewModel(w, this.Translations);
            }

            // The divider appears only when at least one important workflow exists, so an inbox
            // with none shows no blank row at the top.
            if (this.Inbox.ResumableWorkflows.Any(w => w.IsImportant))
            {
                yield return new InboxHeaderViewModel() { HeaderText = string.Empty };
            }

            foreach (var w in
                this.Inbox.ResumableWorkflows
                .Where(w => !w.IsImportant))
            {
                yield return new InboxExecutionViewModel(w, this.Translations);
            }
        }

        private IEnumerable<InboxItemViewModel> SortByStarred()
        {
            // Same layout as SortByImportance, keyed on IsStarred instead.
            foreach (var w in
                this.Inbox.ResumableWorkflows
                .Where(w => w.IsStarred))
            {
                yield return new InboxExecutionViewModel(w, this.Translations);
            }

            if (this.Inbox.ResumableWorkflows.Any(w => w.IsStarred))
            {
                yield return new InboxHeaderViewModel() { HeaderText = string.Empty };
            }

            foreach (var w in
                this.Inbox.ResumableWorkflows
                .Where(w => !w.IsStarred))
            {
                yield return new InboxExecutionViewModel(w, this.Translations);
            }
        }

        private IEnumerable<InboxItemViewModel> SearchInbox(string searchTerm)
        {
            // Matches case-insensitively under the current culture on title or description. A null
            // title or description is skipped, so neither can throw.
            return this.Inbox.ResumableWorkflows.Where((w) => (w.Title != null && w.Title.Contains(searchTerm, System.StringComparison.CurrentCultureIgnoreCase))
                                                                 || (w.Description != null && w.Description.Contains(searchTerm, System.StringComparison.CurrentCultureIgnoreCase)))
                                                .Select(item => new InboxExecutionViewModel(item, this.Translations));
        }

        private IEnumerable<InboxItemViewModel> SortByDateAsc()
        {
            // Starts empty, so a first workflow whose relative-day text is null or empty gets no
            // header above it.
            string lastRelativeDateString = string.Empty;
            foreach (var w in
                this.Inbox.ResumableWorkflows
                .OrderBy(work => work.Timestamp))
            {
                // A header is emitted each time the relative-day text differs from the previous
                // row's. Because rows are ordered by timestamp, workflows on the same day are
                // adjacent and share one header.
                var relativeDateString = w.Timestamp.ToHumanRelativeDayString(this.Translations) ?? string.Empty;
                if (lastRelativeDateString != relativeDateString)
                {
                    lastRelativeDateString = relativeDateString;
                    yield return new InboxHeaderViewModel() { HeaderText = relativeDateString };
                }
                yield return new InboxExecutionViewModel(w, this.Translations);
            }
        }

        private IEnumerable<InboxItemViewModel> SortByDateDesc()
        {
            string lastRelativeDateString = string.Empty;
            foreach (var w in
                this.Inbox.ResumableWorkflows
                .OrderByDescending(work => work.Timestamp))
            {
                // Same grouping as SortByDateAsc, but newest first, so the header order is
                // reversed too.
                var relativeDateString = w.Timestamp.ToHumanRelativeDayString(this.Translations) ?? string.Empty;
                if (lastRelativeDateString != relativeDateString)
                {
                    lastRelativeDateString = relativeDateString;
                    yield return new InboxHeaderViewModel() { HeaderText = relativeDateString };
                }
                yield return new InboxExecutionViewModel(w, this.Translations);
            }
        }

        private IEnumerable<InboxItemViewModel> SortDefault()
        {
            // Inbox order, no headers and no filtering.
            return this.Inbox.ResumableWorkflows.Select(w => new InboxExecutionViewModel(w, this.Translations));
        }
    }
}
