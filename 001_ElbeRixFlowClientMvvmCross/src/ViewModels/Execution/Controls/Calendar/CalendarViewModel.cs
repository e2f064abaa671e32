/*
 * Presents one calendar control as a vertical list of cells: a date selector, a blurbs grid, then
 * either an empty-day placeholder or one item per row for the selected day, and a closing
 * separator. CalendarViewModel groups the model's visible grid rows into a day-keyed dictionary by
 * the date parsed from column 0. It builds the cells for the selected date lazily through
 * CachedCalendarCellCollection, which reuses them until the day changes or the cache is reset.
 * Selecting a date, adding or deleting a row, and grid update messages carrying this calendar's
 * Guid each pass a sub-cell count to the container's parent through OnUserStepControlsChanged and
 * recalculate blurbs. Opening or adding a row navigates to GridRowDetailViewModel, handing over
 * the calendar through App.Instance.CalendarProxy and identifying it by its Guid in the bundle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Engine.Runtime.UI.Grid;
using ElbeRix.Flow.Strings;
using System.Globalization;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Engine.Runtime.Data;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.GridView;
using System.Runtime;
using System.Collections;
using ElbeRix.Framework.Util;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.Calendar
{
    /// <summary>
    /// Holds the cells built for one day; a later Get for the same calendar day, whatever its time,
    /// returns the stored list without calling the getter again.
    /// </summary>
    public class CachedCalendarCellCollection
    {
        IReadOnlyList<IExecutionCell> _cached;
        /// <summary>
        /// Empty until the first Get; ResetCache returns it to empty so the next Get rebuilds even
        /// for the same date.
        /// </summary>
        IMaybe<DateTime> _cacheDate = Actually.No<DateTime>();
        /// <summary>
        /// Compares only the Date parts, so 10:00 and 18:30 on the same day count as cached; an
        /// empty cache date never matches.
        /// </summary>
        bool IsCached(DateTime date)
        {
            return _cacheDate.Match(d => d.Date == date.Date, () => false);
        }

        public void ResetCache()
        {
            // Only the date marker is cleared; the old list stays in _cached but is not returned,
            // because the next Get finds no cache date and refills it first.
            _cacheDate = Actually.No<DateTime>();
        }

        public IReadOnlyList<IExecutionCell> Get(DateTime selectedDate, Func<IEnumerable<IExecutionCell>> getter)
        {
            if (!IsCached(selectedDate))
            {
                // ToList runs the getter's cells once, so each later Get for the same day returns
                // the very same cell instances.
                _cached = getter().ToList();
                // The full DateTime is kept, but IsCached only compares its Date part.
                _cacheDate = Actually.Yes(selectedDate);
            }

            return _cached;
        }
    }

    /// <summary>
    /// Cell at position 1 showing the model's blurbs as tiles, with colours derived from the
    /// calendar's theme colour.
    /// </summary>
    public class CalendarBlurbsViewModel : IExecutionCell
    {
        private CalendarViewModel calendarViewModel;
        public CalendarBlurbsViewModel(CalendarViewModel calendarViewModel)
        {
            this.calendarViewModel = calendarViewModel;
            // Each blurb is given the 15% darker shade when this cell is built, so every rebuild
            // of the calendar's cells sets it again.
            foreach (var blurb in this.Blurbs)
            {
                blurb.DarkerThemeColor = this.DarkerThemeColor;
            }
        }
        public CalendarViewModel CalendarViewModel
        {
            get { return this.calendarViewModel; }
        }
        public bool ShouldTakeFullTabletWidth
        {
            get { return true; }
        }
        public ControlViewModelBase ControlViewModel
        {
            get { return this.calendarViewModel; }
        }
        public IEnumerable<SubworkflowErrandBlurb> Blurbs
        {
            get { return this.calendarViewModel.Blurbs; }
        }
        public string DarkerThemeColor
        {
            // Negative factors darken: -0.15 here and -0.3 below give two darker shades of the
            // same theme colour.
            get { return ColorCalculations.ChangeColorBrightness(this.calendarViewModel.ThemeColor, -0.15f); }
        }
        public string EvenDarkerThemeColor
        {
            get { return ColorCalculations.ChangeColorBrightness(this.calendarViewModel.ThemeColor, -0.3f); }
        }
        public int GridHeight
        {
            get { return this.CalculateBlurbsGridHeight(); }
        }
        
        public string SubControlPrefix
        {
            get { return this.calendarViewModel.ControlIndexPrefix; }
        }

        /// <summary>
        /// Tiles are laid out two per row at 85 each, so 1–2 tiles give 85 and no tiles give 0.
        /// An odd count rounds up to a row of its own, so 3 tiles give ceiling(1.5)=2 → 170 and 5
        /// tiles give ceiling(2.5)=3 → 255.
        /// </summary>
        private int CalculateBlurbsGridHeight()
        {
            var entryHeight = 85;

            if (this.Blurbs.Count() > 2)
            {
                return (int)(Math.Ceiling(this.Blurbs.Count() / 2.0M) * entryHeight);
            }
            else if (this.Blurbs.Count() >= 1 && this.Blurbs.Count() <= 2)
            {
                return entryHeight;
            }

            return 0;
        }
    }

    /// <summary>
    /// Cell placed at position 2 when the selected day has no rows, showing the session's no-data
    /// text.
    /// </summary>
    public class CalendarEmptyDayViewModel : IExecutionCell
    {
        private CalendarViewModel calendarViewModel;
        public CalendarEmptyDayViewModel(CalendarViewModel calendarViewModel)
        {
            this.calendarViewModel = calendarViewModel;
        }

        public string NoDataText
        {
            get { return App.Instance.State.Session.Translations.NoDataToShow; }
        }

        public bool ShouldTakeFullTabletWidth
        {
            get { return true; }
        }

        public ControlViewModelBase ControlViewModel
        {
            get { return this.calendarViewModel; }
        }
    }

    /// <summary>
    /// Cell for one grid row of the selected day; its texts are read from the model per row, and
    /// its commands open the row detail view or delete the row through the calendar.
    /// </summary>
    public class CalendarItemViewModel : MvxViewModel, IExecutionCell
    {
        private CalendarViewModel calendarViewModel;
        private GridRow row;
        /// <summary>
        /// Zero-based index among the selected day's rows, equal to the cell position minus 2, used
        /// to build SubControlPrefix.
        /// </summary>
        private readonly int itemIndex;

        public CalendarItemViewModel(GridRow row, int itemIndex, CalendarViewModel calendarViewModel)
        {
            this.row = row;
            this.itemIndex = itemIndex;
            this.calendarViewModel = calendarViewModel;

            this.ShowDetailCommand = new MvxCommand(this.ShowRowDetailView);
            // Both delete commands share CanDeleteRow, so they are disabled whenever the model
            // disallows deletion or the calendar is read-only.
            this.DeleteRowCommand = new MvxCommand(this.DeleteRow, this.CanDeleteRow);
            this.DeleteRowWithConfirmationCommand = new MvxCommand(this.DeleteRowWithConfirmation, this.CanDeleteRow);
        }

        public bool AllowDelete
        {
            get
            {
                return this.calendarViewModel.AllowDelete;
            }
        }

        public string LargeText
        {
            get { return calendarViewModel.Model.GetLargeItemText(this.row); }
        }

        public string SmallText
        {
            get { return calendarViewModel.Model.GetSmallItemText(this.row); }
        }

        public bool ShouldTakeFullTabletWidth
        {
            get { return true; }
        }

        public ControlViewModelBase ControlViewModel
        {
            get { return this.calendarViewModel; }
        }

        public string RowColorStyle
        {
            get { return this.row.Style; }
        } 

        public IMvxCommand ShowDetailCommand { get; private set; }
        public IMvxCommand DeleteRowCommand { get; private set; }
        public IMvxCommand DeleteRowWithConfirmationCommand { get; private set; }

        public string SubControlPrefix
        {
            // The index is padded to three digits, so with prefix "c1_" and index 7 this gives
            // "c1_calendar_item007_".
            get { return string.Concat(this.calendarViewModel.ControlIndexPrefix, "calendar_item", this.itemIndex.ToString("D3"), "_"); }
        }

        private void ShowRowDetailView()
        {
            // The detail view model can only reach the calendar through this static slot, so it is
            // set before navigating; the bundle carries strings only.
            App.Instance.CalendarProxy = this.calendarViewModel;
            // GRID_IDENTITY carries the same Guid that RefreshCalendar compares with incoming
            // GridUpdateMessage identities; the two flags travel as bool text such as "True".
            var parameters = new Dictionary<string, string>
                                                {
                                                    { "CALENDAR_DETAIL", string.Empty },
                                                    { "GRID_ROW_ID", this.row.Identifier.ToString() },
                                                    { "GRID_ALLOW_DELETE", this.calendarViewModel.AllowDelete.ToString()},
                                                    { "GRID_IDENTITY", this.calendarViewModel.MyGuid.ToString() },
                                                    { "CALENDARDATE_READONLY", this.calendarViewModel.IsReadOnly.ToString() }
                                                };
            var bundle = new MvxBundle(parameters);
            ShowViewModel<GridRowDetailViewModel>(bundle);
        }

        private bool CanDeleteRow()
        {
            return this.AllowDelete;
        }

        private bool CanEditRow()
        {
            return this.calendarViewModel.EditableRow(this.row);
        }

        private void DeleteRow()
        {
            calendarViewModel.DeleteRow(this.row);
        }

        /// <summary>
        /// async void lets the dialog be awaited from a command handler; the row is deleted only
        /// after the user confirms.
        /// </summary>
        private async void DeleteRowWithConfirmation()
        {
            var translations = calendarViewModel.Translations;
            var dialogService = Mvx.Resolve<IDialogService>();
            var confirm = await dialogService.ShowDialog(string.Empty, translations.DoYouWantToDelete, translations.Yes, translations.No);

            if (confirm)
                this.DeleteRowCommand.Execute();
        }
    }

    /// <summary>
    /// Cell at position 0: the date picker with its bounds, per-day styling functions and the add
    /// button, mostly read live from the calendar's model.
    /// </summary>
    public class CalendarSelectorViewModel : MvxViewModel, IExecutionCell
    {
        private CalendarViewModel calendarViewModel;

        public CalendarSelectorViewModel(CalendarViewModel calendarViewModel)
        {
            this.calendarViewModel = calendarViewModel;

            // Copied once here, unlike the other properties, which read through to the calendar on
            // each access.
            this.DarkThemeColor = calendarViewModel.DarkThemeColor;

            this.SelectDateCommand = new MvxCommand<DateTime>(SelectDate, CanSelectDate);
            this.AddNewCommand = new MvxCommand(this.AddNew, this.CanAddNew);
        }

        public CalendarViewModel Parent
        {
            get { return this.calendarViewModel; }
        }

        public bool AllowAdd
        {
            get { return this.calendarViewModel.AllowAdd; }
        }

        public string DarkThemeColor { get; private set; }

        /// <summary>
        /// Model methods are handed out as delegates so the view can ask, day by day, which
        /// underline and star style to draw.
        /// </summary>
        public Func<DateTime, string> UnderliningFunction
        {
            get { return this.calendarViewModel.Model.GetUnderlineStyleForDay; }
        }

        public Func<DateTime, string> StarringFunction
        {
            get { return this.calendarViewModel.Model.GetStarringStyleForDay; }
        }

        public IMvxCommand PreviousMonthCommand { get; private set; }

        public IMvxCommand NextMonthCommand { get; private set; }

        public DateTime? StartDate
        {
            get { return this.calendarViewModel.Model.StartDate; }
        }

        public DateTime? EndDate
        {
            get { return this.calendarViewModel.Model.EndDate; }
        }

        public Func<DateTime, bool> BlockedDayFunction
        {
            get { return this.calendarViewModel.Model.IsBlockedDay; }
        }

        public Func<DateTime, bool> ReadOnlyDayFunction
        {
            get { return this.calendarViewModel.Model.IsReadOnlyDay; }
        }

        public DateTime SelectedDate
        {
            get { return this.calendarViewModel.Model.SelectedDate; }
        }

        public IMvxCommand SelectDateCommand { get; private set; }

        public IMvxCommand AddNewCommand { get; private set; }

        public string AddNewText
        {
            get { return App.Instance.State.Session.Translations.PlusNew; }
        }

        public string Prompt
        {
            get { return this.calendarViewModel.Model.Prompt; }
        }
        public string SubControlPrefix
        {
            get { return this.calendarViewModel.ControlIndexPrefix ?? ""; }
        }

        private bool CanSelectDate(DateTime date)
        {
            // Comparisons with a null bound are false, so a missing StartDate or EndDate leaves
            // that side open; with StartDate set and EndDate null, any day from StartDate on
            // passes and is refused only if blocked.
            if (!(date < this.StartDate) && !(date > this.EndDate))
            {
                return !this.BlockedDayFunction(date);
            }

            return false;
        }

        private void SelectDate(DateTime date)
        {
            // Captured before the date changes so the container gets the old count; e.g. 2 rows on
            // the old day give 5 cells, an empty new day gives 4.
            var subcellCountBefore = this.calendarViewModel.ControlSubCellCount;
            // Stored without its time so it matches the midnight keys of the calendar's rows
            // dictionary.
            this.calendarViewModel.Model.SelectedDate = date.Date;
            this.RaisePropertyChanged("SelectedDate");

            ((UserStepViewModel)this.ControlViewModel.Container).Parent.OnUserStepControlsChanged(ControlViewModel, subcellCountBefore);
            this.Parent.UpdateBlurbs();
        }

        private bool CanAddNew()
        {
            return this.calendarViewModel.AllowAdd;
        }
        private void AddNew()
        {
            // AddRow already files the row under the selected day and notifies the container
            // before the detail view opens.
            var newRow = calendarViewModel.AddRow();
            App.Instance.CalendarProxy = this.calendarViewModel;
            // Same keys as the item cell's detail bundle except CALENDARDATE_READONLY, which is
            // not sent from here.
            var parameters = new Dictionary<string, string>
                                                {
                                                    { "CALENDAR_DETAIL", string.Empty },
                                                    { "GRID_ROW_ID", newRow.Identifier.ToString() },
                                                    { "GRID_ALLOW_DELETE", this.calendarViewModel.AllowDelete.ToString()},
                                                    { "GRID_IDENTITY", this.calendarViewModel.MyGuid.ToString() }
                                                };
            var bundle = new MvxBundle(parameters);
            ShowViewModel<GridRowDetailViewModel>(bundle);
            this.Parent.UpdateBlurbs();
        }

        public bool ShouldTakeFullTabletWidth
        {
            get { return true; }
        }

        public ControlViewModelBase ControlViewModel
        {
            get { return this.calendarViewModel; }
        }

    }

    /// <summary>
    /// Calendar control view model: keeps the model's visible rows grouped by day and supplies the
    /// sub-cells for the selected day.
    /// </summary>
    public class CalendarViewModel : InputControlViewModelBase<object>
    {
        /// <summary>
        /// Cells built for the selected day; because it is keyed by date alone, changes to rows
        /// need ResetCache or GetControlSubCellViewModel keeps returning the old cells.
        /// </summary>
        CachedCalendarCellCollection cellCache = new CachedCalendarCellCollection();
        /// <summary>
        /// Visible model rows keyed by the midnight date parsed from column 0; rows whose date
        /// fails to parse are kept under DateTime.MinValue.
        /// </summary>
        Dictionary<DateTime, List<GridRow>> rows;
        /// <summary>
        /// Per-instance identity sent to the detail view and matched against
        /// GridUpdateMessage.GridIdentity, so each calendar only reacts to its own updates.
        /// </summary>
        public Guid MyGuid { get; private set; }

        /// <summary>
        /// Held in a field because MvvmCross messenger subscriptions are weak by default and end
        /// once their token is collected.
        /// </summary>
        readonly MvxSubscriptionToken token;
        public CalendarViewModel(CalendarItem model, StepViewModelBase container)
            : base(model, container)
        {
            this.MyGuid = Guid.NewGuid();

            this.token = Mvx.Resolve<IMvxMessenger>()
                            .Subscribe<GridUpdateMessage>(
                                    msg => this.RefreshCalendar(msg));

            // The container is cast to UserStepViewModel here and in later notifications; any
            // other container type throws InvalidCastException.
            this.ThemeColor = ((UserStepViewModel)container).ThemeColor;
            this.DarkThemeColor = ColorCalculations.ChangeColorBrightness(((UserStepViewModel)container).ThemeColor, -0.3f);
            
            // Rows are grouped once here; afterwards AddRow, DeleteRow and SynchronizeRows edit
            // the dictionary instead of reloading it.
            this.ReloadRowsDictionary();
        }

       

        public bool AllowAdd
        {
            // IsReadOnly is set by GetCell for the date whose cells were last built, so these
            // flags follow that day's read-only state.
            get { return this.Model.AllowAdd && !IsReadOnly; }
        }
        public bool AllowDelete
        {
            get { return this.Model.AllowDelete && !IsReadOnly; }
        }

        public bool IsReadOnly
        {
            get; private set;
        }

        public string DarkThemeColor { get; private set; }
        public string ThemeColor { get; private set; }
        public string EvenDarkerThemeColor
        {
            get { return ColorCalculations.ChangeColorBrightness(this.ThemeColor, -0.3f); }
        }

        public string Prompt
        {
            get { return this.Model.Prompt; }
        }

        public ElbeRix.Flow.Strings.Translations Translations
        {
            get { return App.Instance.State.Session.Translations; }
        }

        public string Language
        {
            get { return App.Instance.State.Session.LanguageCode; }
        }
        public IEnumerable<GridRow> RowsForSelectedDate
        {
            get
            {
                // Keys are stored as dates with no time part, as SelectedDate is.
                if (!this.rows.ContainsKey(Model.SelectedDate))
                    return Enumerable.Empty<GridRow>();

                return this.rows[this.Model.SelectedDate];
            }
        }

        public int RowsCount
        {
            get
            {
                // Counts rows across every day, not just the selected one.
                return this.rows.Values.Sum(r => r.Count);
            }
        }

        public GridRow AddRow()
        {
            // Taken before the row is added so the container is given the old count to compare
            // against.
            var subcellCountBefore = this.ControlSubCellCount;
            // Cleared first so the next cell request rebuilds with the new row.
            cellCache.ResetCache();

            var newRow = this.Model.AppendRow();

            // Column 0 holds the row's date as text; ReloadRowsDictionary, EditableRow and
            // DeleteRow parse it back with the invariant culture.
            newRow[0].AsText().Value = new DateTimeTrinket(this.SelectedDate).ToString();
            // SelectedDate is stored without its time, so the row is filed under the same key
            // RowsForSelectedDate looks up.
            if (!this.rows.ContainsKey(this.SelectedDate))
            {
                this.rows[this.SelectedDate] = new List<GridRow>();
            }

            this.rows[this.SelectedDate].Add(newRow);

            ((UserStepViewModel)this.Container).Parent.OnUserStepControlsChanged(this, subcellCountBefore);

            return newRow;
        }

        public bool EditableRow(GridRow row)
        {
            // DateTime.Parse throws FormatException if column 0 does not hold a date the invariant
            // culture can read.
            var rowDate = DateTime.Parse(row[0].DisplayText, CultureInfo.InvariantCulture);
            // A row is editable unless its day is read-only.
            return !this.Model.IsReadOnlyDay(rowDate);
        }

        public void DeleteRow(GridRow row)
        {
            var subcellCountBefore = this.ControlSubCellCount;

            // The model deletes first, then its day entries and blurbs are recalculated and the
            // cell cache cleared, so the next cell request rebuilds from the updated rows.
            this.Model.DeleteRow(row.Identifier);
            
            this.Model.UpdateCachedDayEntries();
            this.cellCache.ResetCache();
            this.UpdateBlurbs();

            this.RaisePropertyChanged("RowsForSelectedDate");
            var rowDate = DateTime.Parse(row[0].DisplayText, CultureInfo.InvariantCulture).Date;
            // The bucket is found by the row's own date, not SelectedDate; the lookup throws
            // KeyNotFoundException when no bucket exists for that day.
            this.rows[rowDate].Remove(row);

            ((UserStepViewModel)this.Container).Parent.OnUserStepControlsChanged(this, subcellCountBefore);
        }

        #region ControlItemsController implementation

        public override int ControlSubCellCount
        {
            // One selector, one blurbs cell and one end separator, plus either the empty-day cell
            // or one cell per row: an empty day gives 4, one row also gives 4, two rows give 5.
            get { return !this.rows.ContainsKey(this.Model.SelectedDate) ||
                             !this.rows[this.Model.SelectedDate].Any()
                             ? 4 : rows[Model.SelectedDate].Count + 3; }
        }

        IReadOnlyList<IExecutionCell> CreateCellsForDate(DateTime selectedDate)
        {
            // Every position is built up front; each GetCell call also sets IsReadOnly for the
            // given date.
            return Enumerable.Range(0, ControlSubCellCount).Select(i => GetCell(i, selectedDate)).ToList();
        }
        IExecutionCell GetCell(int pos, DateTime date)
        {
            // Set on every call, so after CreateCellsForDate the flag matches the date just built,
            // and AllowAdd and AllowDelete follow it.
            IsReadOnly = Model.IsReadOnlyDay(date);

            if (pos == 0)
            {
                return new CalendarSelectorViewModel(this);
            }

            else if (pos == 1)
            {               
                return new CalendarBlurbsViewModel(this);
            }

            if (!this.rows.ContainsKey(date) || !this.rows[date].Any())
            {
                // With no rows, position 2 is the empty-day cell and position 3 the separator.
                return  pos == 2 ? (IExecutionCell)new CalendarEmptyDayViewModel(this) : new CalendarEndSeparatorViewModel(this);
            }
            else
            {
                // With n rows, items fill positions 2 to n+1 and n+2 is the separator; e.g. 2 rows
                // put items at 2 and 3 and the separator at 4.
                if (pos == rows[date].Count + 2)
                {
                    return new CalendarEndSeparatorViewModel(this);
                }

                // pos - 2 turns the cell position into the row index, which also becomes the
                // item's prefix index.
                return new CalendarItemViewModel(rows[date][pos - 2], pos - 2, this);
            }
        }

        public override IExecutionCell GetControlSubCellViewModel(int pos)
        {
            // Cells for the selected day are built on the first request and reused; a pos at or
            // past the list's count throws ArgumentOutOfRangeException from the indexer.
            var cells = cellCache.Get(SelectedDate, () => CreateCellsForDate(SelectedDate));

            return cells[pos];
        }

        #endregion

        protected override object ModelValue { get; set; }

        public CalendarItem Model
        {
            get { return (CalendarItem)base.Model; }
        }

        public DateTime CurrentMonth { get; set; }

        public DateTime SelectedDate
        {
            get { return this.Model.SelectedDate; }
            set { this.Model.SelectedDate = value; }
        }

        public List<DateTime> HighlightedDates { get; set; }

        private void ReloadRowsDictionary()
        {
            // Parsing failures are gathered so one error is shown after the loop instead of one
            // per row.
            bool warnAboutParsing = false;

            this.rows = new Dictionary<DateTime, List<GridRow>>();
            foreach (var row in this.Model.Rows.VisibleRows)
            {
                DateTime rowDate;

                // On failure TryParse sets rowDate to DateTime.MinValue, so the row is still kept,
                // filed under that day.
                if (!DateTime.TryParse(row[0].DisplayText, CultureInfo.InvariantCulture, DateTimeStyles.None, out rowDate))
                    warnAboutParsing = true;

                // Dropping the time lets rows from the same day share one key.
                rowDate = rowDate.Date;
                if (!this.rows.ContainsKey(rowDate))
                {
                    this.rows[rowDate] = new List<GridRow>();
                }

                this.rows[rowDate].Add(row);
            }
            if (warnAboutParsing)
            {
                var error = Mvx.Resolve<IErrorService>();
                error.ShowUserError("Invalid date for one or more rows", false);
            }
        }

        public void SynchronizeRows()
        {
            // All day buckets are flattened so they can be compared with the model's current
            // visible rows.
            var localData = rows.SelectMany(r => r.Value).ToList();
            var coreData = this.Model.Rows.VisibleRows.ToList();

            // Only removal is handled: rows in the model but absent locally are not added here.
            var deletedRows = localData.Except(coreData); // remove deleted ones
            foreach (var item in deletedRows)
            {
                // This uses the same column-0 date, without its time as the day keys are, and the
                // lookup throws if that day key is missing.
                var rowDate = DateTime.Parse(item[0].DisplayText, CultureInfo.InvariantCulture).Date;
                this.rows[rowDate].Remove(item);
            }
        }

        void RefreshCalendar(GridUpdateMessage message)
        {
            // Messages for other calendars are ignored by comparing the Guid that was given to the
            // detail view.
            if (message.GridIdentity == this.MyGuid)
            {
                // A delete request only acts when a row id is given and that row is still visible;
                // DeleteRow then updates the dictionary, cache and container itself.
                if (message.ShouldDelete && message.CurrentRowId != Guid.Empty)
                {
                    var row = this.Model.Rows.VisibleRows.FirstOrDefault(r => r.Identifier == message.CurrentRowId);
                    if (row != null)
                    {
                        this.DeleteRow(row);
                    }
                }

                // Runs for every message for this calendar, with or without a deletion, so day
                // entries and blurbs are refreshed after any update.
                Model.UpdateCachedDayEntries();
                this.RaisePropertyChanged("RowsForSelectedDate");

                // Read after any deletion above, so it reflects the current rows.
                var subcellCountBefore = this.ControlSubCellCount;
                ((UserStepViewModel)this.ControlViewModel.Container).Parent.OnUserStepControlsChanged(this.ControlViewModel, subcellCountBefore);

                this.UpdateBlurbs();
            }
        }

        public IEnumerable<SubworkflowErrandBlurb> Blurbs
        {
            get { return this.Model.Blurbs; }
        }

        public bool BlurbsVisibility
        {
            get { return this.BlurbsVisible(); }
        }

        public void UpdateBlurbs()
        {
            // The model recomputes the blurbs before the change notice, so bindings read the new
            // list.
            this.Model.RecalculateBlurbs();
            this.RaisePropertyChanged(() => this.Blurbs);
        }

        private bool BlurbsVisible()
        {
            // A null or empty blurb list counts as not visible.
            if (this.Blurbs != null && this.Blurbs.Count() >= 1)
            {
                return true;
            }

            else
                return false;
        }

    }

    /// <summary>
    /// Last cell of the calendar, placed after the row items or after the empty-day cell.
    /// </summary>
    public class CalendarEndSeparatorViewModel : IExecutionCell
    {
        private CalendarViewModel calendarViewModel;
        public CalendarEndSeparatorViewModel(CalendarViewModel calendarViewModel)
        {
            this.calendarViewModel = calendarViewModel;
        }

        public bool ShouldTakeFullTabletWidth
        {
            get { return true; }
        }

        public ControlViewModelBase ControlViewModel
        {
            get { return this.calendarViewModel; }
        }
    }
}
