/*
 * Shows one grid or calendar row as a list of per-cell view models that the user can edit, scan
 * into, save, delete, or step through row by row. InitFromBundle picks the row list from the
 * calendar or grid proxy, finds the row by id, and InitRowCells builds one cell view model per
 * visible column through a factory, recording the scannable ones. When a cell raises CellUpdated,
 * the row view model calls Refresh on every other cell so dependent values follow. Save,
 * SaveFromScan and Delete detach the cell handlers, close the view model and publish a
 * GridUpdateMessage tagged with GridIdentity; Update does the same without closing. Focus is
 * shared: focusing one cell clears it on all the others.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Engine.Runtime.UI.Grid;
using ElbeRix.Flow.Strings;
using ElbeRix.Framework;
using ElbeRix.Framework.Util;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.GridView
{
    public class GridRowDetailViewModel : MvxViewModel
    {
        /// <summary>
        /// Base for the cell view models. It keeps the owning row view model so a cell can find its
        /// later siblings, read the row's read-only flag and trigger a save. Subclasses override
        /// IsThisCellEditable, Scannable, SetValue and Refresh, and implement Cancel to restore the
        /// value captured in their constructor.
        /// </summary>
        public abstract class CellViewModel : MvxNotifyPropertyChanged
        {
            protected readonly GridRowDetailViewModel gridRowDetailView;
            private GridCell model;
            private bool isFocused;
            private bool hasScanFocus;
            /// <summary>
            /// Read from the runtime session once, when each cell is created; the value-list cell
            /// uses it for its scan warning texts.
            /// </summary>
            public Translations Translations = App.Instance.State.RuntimeSession.FlowSession.Translations;

            protected CellViewModel(GridCell model, GridRowDetailViewModel gridRowDetailView)
            {
                this.gridRowDetailView = gridRowDetailView;
                ColumnTitle = model.ColumnTitle;
                this.model = model;
            }

            public string CellColor
            {
                get { return model.CellColor; }
            }

            /// <summary>
            /// Matches this cell by reference. SkipWhile drops everything up to this cell and
            /// Skip(1) drops the cell itself, so the last cell gets an empty sequence. If this cell
            /// is no longer in Cells, for example after InitRowCells rebuilt the list, every
            /// element is skipped and the result is also empty.
            /// </summary>
            private IEnumerable<CellViewModel> SiblingsAfter
            {
                get { return gridRowDetailView.Cells.SkipWhile(c => c != this).Skip(1); }
            }

            public CellViewModel NextOrNull()
            {
                return SiblingsAfter.FirstOrDefault();
            }

            /// <summary>
            /// Reads each later cell's Scannable as it is now, not from the ScannableCells list
            /// built in InitRowCells.
            /// </summary>
            public CellViewModel NextScannable()
            {
                return SiblingsAfter.FirstOrDefault(s => s.Scannable);
            }

            /// <summary>
            /// IsEditable includes the row's read-only flag, so in a read-only row this returns
            /// null for every cell.
            /// </summary>
            public CellViewModel NextEditable()
            {
                return SiblingsAfter.FirstOrDefault(c => c.IsEditable);
            }

            /// <summary>
            /// Update re-applies the row style, removes the cell handlers and publishes a grid
            /// update. SaveCommand has no can-execute predicate, so Save then runs as well: it
            /// repeats those steps, closes the view model and publishes a second message.
            /// </summary>
            public void SaveAndExit()
            {
                gridRowDetailView.Update();
                if (gridRowDetailView.SaveCommand.CanExecute()) gridRowDetailView.SaveCommand.Execute();
            }

            public event EventHandler TakeFocusEvent;

            /// <summary>
            /// Sets IsFocused before raising the event, so every other cell has already lost focus
            /// when the view handles TakeFocusEvent.
            /// </summary>
            public void TakeFocus()
            {
                IsFocused = true;
                if (TakeFocusEvent != null) TakeFocusEvent(this, new TakeFocusEventArgs());
            }

            public event EventHandler CellUpdated;

            public void OnCellUpdated()
            {
                if (CellUpdated != null) CellUpdated(this, EventArgs.Empty);
            }

            /// <summary>
            /// Index among visible cells only, assigned in InitRowCells. A hidden column does not
            /// use up a number, so the positions stay consecutive.
            /// </summary>
            public int ItemPosition { get; set; }

            public string ControlPrefix
            {
                // D3 pads to at least three digits: position 7 gives "detail_cell007_", and
                // position 1234 gives "detail_cell1234_".
                get { return "detail_cell" + ItemPosition.ToString("D3") + "_"; }
            }

            public string ColumnTitle { get; private set; }

            public bool IsEditable
            {
                // A cell is editable only when its own model allows it and the whole row is not
                // read-only.
                get { return IsThisCellEditable && !gridRowDetailView.IsReadOnly; }
            }

            public virtual bool IsThisCellEditable
            {
                get { return false; }
            }

            public abstract void Cancel();

            /// <summary>
            /// Only editable cells take focus on a click, and this path does not raise
            /// TakeFocusEvent.
            /// </summary>
            public virtual void OnCLick()
            {
                if (IsEditable) IsFocused = true;
            }

            /// <summary>
            /// The row view model calls this on every cell except the one that changed. Cells
            /// without dependent content keep this empty version.
            /// </summary>
            public virtual void Refresh()
            {
            }

            /// <summary>
            /// Only one cell holds focus at a time. Setting true clears the focus of every cell
            /// through this property, so the other cells raise their IsFocused change too.
            /// </summary>
            public bool IsFocused
            {
                get { return isFocused; }
                set
                {
                    if (value == true)
                    {
                        // The loop also sets this cell to false and raises its change before the
                        // assignment below sets it to true, so listeners on this cell see two
                        // notifications. Setting false leaves the other cells unchanged.
                        gridRowDetailView.Cells.ForEach(gridCell => gridCell.IsFocused = false);
                    }
                    isFocused = value;
                    RaisePropertyChanged("IsFocused");
                }
            }

            public virtual bool Scannable
            {
                get { return false; }
            }

            /// <summary>
            /// Returns whether the scanned text was accepted. This base version ignores the text
            /// and reports success.
            /// </summary>
            public virtual bool SetValue(string barcode)
            {
                return true;
            }

            /// <summary>
            /// Separate from IsFocused: setting it does not clear the flag on the other cells.
            /// </summary>
            public bool HasScanFocus
            {
                get { return hasScanFocus; }
                set
                {
                    hasScanFocus = value;
                    RaisePropertyChanged("HasScanFocus");
                }
            }

            public bool ShouldSkipSettingFirstScannable { get; set; }
        }

        /// <summary>
        /// Writes text straight through to the model. Editability and Scannable both follow the
        /// model's own flag, so Scannable does not consider the row's read-only state.
        /// </summary>
        public class TextCellViewModel : CellViewModel
        {   
            readonly string originalValue;
            TextCell model;

            public TextCellViewModel(TextCell model, GridRowDetailViewModel gridRowDetailViewModel) : base(model, gridRowDetailViewModel)
            {
                // Captured once for Cancel. Later edits change the model directly.
                originalValue = model.Value;
                this.model = model;
            }

            public override bool IsThisCellEditable
            {
                get { return model.IsEditable; }
            }

            public override bool Scannable
            {
                get { return model.IsEditable; }
            }

            public override bool SetValue(string barcode)
            {
                // The scan replaces the whole text and is always accepted.
                Value = barcode;
                return true;
            }

            public string Value
            {
                get { return model.Value; }
                set
                {
                    model.Value = value;
                    RaisePropertyChanged("Value");
                    OnCellUpdated();
                }
            }

            /// <summary>
            /// Restores only the model. It raises no property change and no CellUpdated, so
            /// bindings and the other cells are not told.
            /// </summary>
            public override void Cancel()
            {
                model.Value = originalValue;
            }
        }

        /// <summary>
        /// Keeps the typed text apart from the model's decimal. Invalid text can then stay on
        /// screen with an error while the model keeps the last valid number.
        /// </summary>
        public class NumericCellViewModel : CellViewModel
        {   
            readonly decimal? originalValue;
            NumericCell model;
            string invalidNumberText;
            string stringValue;

            public NumericCellViewModel(NumericCell model, GridRowDetailViewModel gridRowDetailViewModel) : base(model, gridRowDetailViewModel)
            {
                invalidNumberText = App.Instance.State.RuntimeSession.FlowSession.Translations.InvalidNumber;
                originalValue = model.Value;
                this.model = model;
                // Goes through the Value setter, so the number is formatted in the current culture
                // and parsed back into the model. Without a value, the text stays null.
                if (model.HasValue)
                {
                    Value = model.Value.Value.ToString(CultureInfo.CurrentCulture.NumberFormat);
                }
            }

            public override bool IsThisCellEditable
            {
                get { return model.IsEditable; }
            }

            public override bool Scannable
            {
                get { return model.IsEditable; }
            }

            public override bool SetValue(string barcode)
            {
                Value = barcode;
                return true;
            }

            public string Value
            {
                get { return stringValue; }
                set
                {
                    // The raw text is stored even when it does not parse, so the user sees exactly
                    // what they typed.
                    stringValue = value;
                    decimal? outValue;
                    if (ValidateInput(value, out outValue))
                    {
                        ErrorText = null;
                        // A nullable comparison, so a null model value and any parsed number count
                        // as different.
                        if(model.Value != outValue)
                        {
                            model.Value = outValue;
                        }
                    } else
                    {
                        // On invalid input the model keeps its previous number. For example, an
                        // empty string fails to parse, so clearing the field shows the error and
                        // does not set the model to null.
                        ErrorText = invalidNumberText;
                    }
                    RaisePropertyChanged("Value");
                    RaisePropertyChanged("ErrorText");
                    // Raised on every keystroke, valid or not, so the other cells refresh either
                    // way.
                    OnCellUpdated();
                }
            }

            public string ErrorText { get; private set; }

            public override void Cancel()
            {
                // Restores the model but not stringValue, so Value still returns the edited text.
                model.Value = originalValue;
            }

            /// <summary>
            /// s must not be null, because Contains would throw. Accepts either '.' or ',' as the
            /// decimal mark and an ASCII hyphen as the minus sign, then parses with the current
            /// culture.
            /// </summary>
            private bool ValidateInput(string s, out decimal? outValue)
            {
                var decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

                // If input is illegal
                if (s.Contains(".") && s.Contains(","))
                {
                    outValue = null;
                    return false;
                }

                // Change separator
                if (decimalSeparator == ".")
                {
                    s = s.Replace(',', '.');
                }
                else if (decimalSeparator == ",")
                {
                    s = s.Replace('.', ',');
                }

                var negativeSign = CultureInfo.CurrentCulture.NumberFormat.NegativeSign;
                if (s.StartsWith("-"))
                {
                    if (s[0].ToString() != negativeSign)
                    {
                        // Replace changes every hyphen in the text, not only the leading one.
                        s = s.Replace("-", negativeSign);
                    }
                }

                decimal number;
                if (decimal.TryParse(s, out number))
                {
                    outValue = number;
                    return true;
                }

                outValue = null;
                return false;
            }
        }

        /// <summary>
        /// Read-only display of the model's DisplayText. It keeps the base IsThisCellEditable of
        /// false and is never scannable.
        /// </summary>
        public class ComputedCellViewModel : CellViewModel
        {   
            private readonly ComputedCell model;

            public override bool Scannable
            {
                get { return false; }
            }

            public ComputedCellViewModel(ComputedCell model, GridRowDetailViewModel gridRowDetailViewModel) : base(model, gridRowDetailViewModel)
            {
                this.model = model;
            }

            public string Value
            {
                get { return model.DisplayText; }
            }

            /// <summary>
            /// Nothing to restore, because this cell never writes to its model.
            /// </summary>
            public override void Cancel()
            {
            }

            public override void Refresh()
            {
                // Runs on the main thread so the view reads DisplayText again after another cell
                // has changed.
                InvokeOnMainThread(() => RaisePropertyChanged("Value"));
            }
        }

        /// <summary>
        /// A boolean cell that writes straight to the model. It is never scannable but can be
        /// edited when the model allows it.
        /// </summary>
        public class CheckboxCellViewModel : CellViewModel
        {
            readonly bool originalValue;
            CheckboxCell model;

            public CheckboxCellViewModel(CheckboxCell model, GridRowDetailViewModel gridRowDetailViewModel) : base(model, gridRowDetailViewModel)
            {
                originalValue = model.Value;
                this.model = model;
            }

            public override bool IsThisCellEditable
            {
                get { return model.IsEditable; }
            }

            public override bool Scannable
            {
                get { return false; }
            }

            public bool Value
            {
                get { return model.Value; }
                set
                {
                    model.Value = value;
                    RaisePropertyChanged("Value");
                    OnCellUpdated();
                }
            }

            public override void Cancel()
            {
                model.Value = originalValue;
            }
        }

        public class ValueListCellViewModel : CellViewModel
        {            
            public class ValueListCellEntryViewModel
            {
                public string Key { get; set; }
                public string DisplayValue { get; set; }
                /// <summary>
                /// Built as "item" plus the entry index with at least three digits; the third entry
                /// gets "item002".
                /// </summary>
                public string ControlIdPrefix { get; set; }
            }

            readonly string originalValue;
            ValueListCell model;
            private ValueListCellEntryViewModel selectedItem;

            public ValueListCellViewModel(ValueListCell model, GridRowDetailViewModel gridRowDetailViewModel) : base(model, gridRowDetailViewModel)
            {
                originalValue = model.SelectedEntryKeyOrNull;
                this.model = model;
                Items = InitListEntries();
                // If the model key is null or matches no entry, nothing is selected and
                // SelectedItemDisplayValue is null. Unlike Refresh, this does not write a default
                // key back to the model.
                selectedItem = Items.FirstOrDefault(i => i.Key == model.SelectedEntryKeyOrNull);
            }

            private List<ValueListCellEntryViewModel> InitListEntries()
            {
                // A null value list gives an empty Items list.
                var result = model.ValueListOrNull?.Select((entry, i) => new ValueListCellEntryViewModel
                {
                    Key = entry.Key,
                    DisplayValue = entry.DisplayText,
                    ControlIdPrefix = "item" + i.ToString("D3")
                }) ?? Enumerable.Empty<ValueListCellEntryViewModel>();

                // Built into a list once, so SelectedItem and the elements of Items are the same
                // instances.
                return new List<ValueListCellEntryViewModel>(result);
            }

            public ValueListCellEntryViewModel SelectedItem
            {
                get { return selectedItem; }
                set
                {
                    selectedItem = value;
                    // Reads value.Key, so the value must not be null.
                    model.SelectedEntryKeyOrNull = selectedItem.Key;
                    RaisePropertyChanged("SelectedItem");
                    RaisePropertyChanged("SelectedItemDisplayValue");
                    OnCellUpdated();
                }
            }

            public string SelectedItemDisplayValue
            {
                get { return selectedItem?.DisplayValue; }
            }

            public override bool SetValue(string barcode)
            {
               // This message is kept for the no-match case. The catch below replaces it when more
               // than one entry matches.
               var msg = Translations.NoMatchingRowFound;
                ValueListCellEntryViewModel matchingItem;

                try
                {
                    // The match ignores case. SingleOrDefault throws when several keys match, for
                    // example keys "a" and "A" for the scan "a", and the catch turns that into the
                    // "more than one" message.
                    matchingItem = Items.SingleOrDefault(viewModel => viewModel.Key.Equals(barcode, StringComparison.OrdinalIgnoreCase));
                }
                catch
                {
                    matchingItem = null;
                    msg = Translations.MoreThanOneRowForValue;
                }

                if (matchingItem != null)
                {
                    SelectedItem = matchingItem;
                }
                else
                {
                    // On failure the selection and the model stay unchanged; the user gets a toast
                    // and the caller gets false.
                    Mvx.Resolve<IDialogService>().ShowToast("warning_white", Translations.NoMatchingKey, msg);
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Rebuilds the entries because they are read from the model again. The selection is
            /// kept by key. When no key is set, the first entry is chosen and written back: with
            /// entries k1 and k2 and no key, the model key becomes "k1". That write does not raise
            /// CellUpdated, so the other cells are not refreshed by it.
            /// </summary>
            public override void Refresh()
            {
                Items = InitListEntries();
                if (model.SelectedEntryKeyOrNull != null)
                {
                    // If the stored key is no longer in the list, selectedItem becomes null while
                    // the model keeps the key.
                    selectedItem = Items.FirstOrDefault(i => i.Key == model.SelectedEntryKeyOrNull);
                }
                else
                {
                    selectedItem = Items.FirstOrDefault();
                    model.SelectedEntryKeyOrNull = selectedItem?.Key;
                }
                RaisePropertyChanged("Items");
                RaisePropertyChanged("SelectedItem");
                RaisePropertyChanged("SelectedItemDisplayValue");
            }

            public List<ValueListCellEntryViewModel> Items { get; private set; }

            public override bool IsThisCellEditable
            {
                get { return model.IsEditable; }
            }

            public override bool Scannable
            {
                // Unlike the other cell types, this uses IsEditable, so value-list cells in a
                // read-only row are not scannable.
                get { return IsEditable; }
            }

            public string LabelColor
            {
                get { return IsEditable ? "00AAE5" : "686868"; }
            }

            public override void Cancel()
            {
                model.SelectedEntryKeyOrNull = originalValue;
            }
        }

        /// <summary>
        /// Comes from State.Session, whereas the cells read RuntimeSession.FlowSession.
        /// </summary>
        public Translations Translations => App.Instance.State.Session.Translations;

        /// <summary>
        /// rows, rowId and IsReadOnly must be set before InitRowCells. That method looks the row up
        /// by rowId, and Scannable on value-list cells reads IsReadOnly when ScannableCells is
        /// built. GRID_ROW_ID must name a row in the chosen list, or InitRowCells throws when it
        /// reads the row's Style.
        /// </summary>
        protected override void InitFromBundle(IMvxBundle parameters)
        {
            if (parameters.Data.ContainsKey("CALENDAR_DETAIL"))
            {
                // ToList fixes the row order and count used for navigation and for the counter for
                // the whole life of this view model.
                rows = App.Instance.CalendarProxy.RowsForSelectedDate.ToList();
                isCalendar = true;
            }
            else
            {
                rows = App.Instance.GridProxy.Rows.ToList();
            }

            if (parameters.Data.ContainsKey("GRID_ROW_ID"))
            {
                rowId = Guid.Parse(parameters.Data["GRID_ROW_ID"]);
            }
            if (parameters.Data.ContainsKey("CALENDARDATE_READONLY"))
            {
                IsReadOnly = bool.Parse(parameters.Data["CALENDARDATE_READONLY"]);
            }

            InitRowCells();

            if (parameters.Data.ContainsKey("GRID_ALLOW_DELETE"))
            {
                AllowDelete = bool.Parse(parameters.Data["GRID_ALLOW_DELETE"]);
            }

            if (parameters.Data.ContainsKey("GRID_IDENTITY"))
            {
                GridIdentity = Guid.Parse(parameters.Data["GRID_IDENTITY"]);
            }

            // The commands are created after the cells exist. The move commands re-check their
            // predicates only when MoveNext or MovePrevious raise the change.
            SaveCommand = new MvxCommand(Save);
            SaveFromScanCommand = new MvxCommand(SaveFromScan);
            DeleteCommand = new AsyncCommand(Delete);
            MoveNextCommand = new MvxCommand(MoveNext, CanMoveNext);
            MovePreviousCommand = new MvxCommand(MovePrevious, CanMovePrevious);

            base.InitFromBundle(parameters);
        }

        public bool AllowDelete { get; private set; }
        public bool IsReadOnly { get; private set; }
        Guid GridIdentity { get; set; }

        public int CellCount
        {
            get { return cells.Count; }
        }

        private List<CellViewModel> cells = new List<CellViewModel>();

        public List<CellViewModel> Cells
        {
            get { return cells; }
        }

        bool isCalendar;
        private List<GridRow> rows;
        private Guid rowId;
        public IMvxCommand SaveCommand { get; set; }
        public IMvxCommand SaveFromScanCommand { get; set; }
        public IMvxCommand DeleteCommand { get; set; }
        public IMvxCommand MoveNextCommand { get; set; }
        public IMvxCommand MovePreviousCommand { get; set; }
        /// <summary>
        /// Rebuilt for each row, with every cell's Scannable read once at that moment.
        /// </summary>
        public List<CellViewModel> ScannableCells;
        public string RowColorStyle { get; private set; }

        public string RowCounterText
        {
            get
            {
                // + 1 because C#
                var translations = App.Instance.State.RuntimeSession.FlowSession.Translations;
                // For the third of five rows, FindIndex gives 2, so the text reads "3", the
                // translated "of", then "5".
                var index = rows.FindIndex(r => r.Identifier == rowId) + 1;
                return $"{index} {translations.Of} {rows.Count}";
            }
        }

        /// <summary>
        /// Creates new Cells and ScannableCells lists on every call, so the views must re-read
        /// them; this is why "Cells" is raised at the end.
        /// </summary>
        private void InitRowCells()
        {
            cells = new List<CellViewModel>();
            ScannableCells = new List<CellViewModel>();
            // The row must exist, or reading Style throws.
            var row = rows.FirstOrDefault(r => r.Identifier == rowId);
            RowColorStyle = row.Style;

            var itemPosition = 0;
            foreach (var gridCell in row)
            {
                // skip invisible columns in the detailed row view
                if (!gridCell.Column.IsVisible) continue;

                var cellViewModel = GridCellViewModelFactory.CreateCellViewModel(gridCell, this);
                cellViewModel.ItemPosition = itemPosition;
                cellViewModel.CellUpdated += CellViewModel_CellUpdated;
                Cells.Add(cellViewModel);
                if (cellViewModel.Scannable)
                {
                    ScannableCells.Add(cellViewModel);
                }
                itemPosition++;
            }
            RaisePropertyChanged("Cells");
        }

        void CellViewModel_CellUpdated(object sender, EventArgs e)
        {
            // Refreshes every cell except the sender. For example, a numeric edit makes computed
            // cells re-read DisplayText and value-list cells rebuild their entries.
            Cells.Where(c => c != sender).ForEach(c => c.Refresh());
        }

        public CellViewModel FirstScannableOrNull()
        {
            // The null checks cover calls made before InitFromBundle has built the list.
            return ScannableCells?.FirstOrDefault();
        }

        public CellViewModel CurrentScannableCellOrNull()
        {
            return ScannableCells?.FirstOrDefault(cell => cell.IsFocused);
        }

        public CellViewModel NextScannableCellOrnUll(CellViewModel cellViewModel)
        {
            return ScannableCells.NextItemOrNull(cellViewModel);
        }

        private void ClearRowCellEvents()
        {
            if (Cells != null)
            {
                foreach (var cell in Cells)
                {
                    cell.CellUpdated -= CellViewModel_CellUpdated;
                }
            }
        }

        /// <summary>
        /// Publishes without closing. Because the handlers are removed, the remaining cells no
        /// longer refresh each other after this.
        /// </summary>
        void Update()
        {
            UpdateCurrentRowStyle();
            ClearRowCellEvents();
            Mvx.Resolve<IMvxMessenger>().Publish(new GridUpdateMessage(this, GridIdentity));
        }

        void Save()
        {
            UpdateCurrentRowStyle();
            ClearRowCellEvents();
            // Closes before publishing, so subscribers get the message after this view model has
            // asked to close.
            Close(this);
            Mvx.Resolve<IMvxMessenger>().Publish(new GridUpdateMessage(this, GridIdentity));
        }

        private void SaveFromScan()
        {
            UpdateCurrentRowStyle();
            ClearRowCellEvents();
            Close(this);
            // Unlike Save, the message also carries the row id, a false flag and the Close action.
            Mvx.Resolve<IMvxMessenger>().Publish(new GridUpdateMessage(this, GridIdentity, rowId, false, GridUpdateMessage.CloseAction.Close));
        }

        /// <summary>
        /// Acts only when the user confirms in the dialog. It skips UpdateCurrentRowStyle and sends
        /// the row id with a true flag.
        /// </summary>
        async Task Delete()
        {
            var userAgreedToDelete = await Mvx.Resolve<IDialogService>().ShowDialog(Translations.DeleteRow, Translations.ConfirmDeleteRow, Translations.Delete, Translations.Cancel);
            if (userAgreedToDelete)
            {
                ClearRowCellEvents();
                Close(this);
                Mvx.Resolve<IMvxMessenger>().Publish(new GridUpdateMessage(this, GridIdentity, rowId, true, GridUpdateMessage.CloseAction.Close));
            }
        }

        private bool CanMoveNext()
        {
            // With five rows and the current index at 3, 3 < 4 allows moving on; at index 4 it
            // does not.
            return rows.FindIndex(r => r.Identifier == rowId) < rows.Count - 1;
        }

        /// <summary>
        /// The style of the row being left is updated before rowId changes. InitRowCells then
        /// rebuilds the cells for the new row, and both commands are re-evaluated because a move
        /// can change either end. Edits on the row left behind stay in its model.
        /// </summary>
        private void MoveNext()
        {
            var currentIndex = rows.FindIndex(r => r.Identifier == rowId);
            if (currentIndex < rows.Count - 1)
            {
                UpdateCurrentRowStyle();
                rowId = rows[currentIndex + 1].Identifier;
                InitRowCells();
                RaisePropertyChanged("RowCounterText");
                MoveNextCommand.RaiseCanExecuteChanged();
                MovePreviousCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged("RowColorStyle");
            }
        }

        private bool CanMovePrevious()
        {
            return rows.FindIndex(r => r.Identifier == rowId) > 0;
        }

        /// <summary>
        /// Mirrors MoveNext: it updates the style of the row being left, switches to the previous
        /// row, rebuilds the cells and re-evaluates both commands.
        /// </summary>
        private void MovePrevious()
        {
            var currentIndex = rows.FindIndex(r => r.Identifier == rowId);
            if (currentIndex > 0)
            {
                UpdateCurrentRowStyle();
                rowId = rows[currentIndex - 1].Identifier;
                InitRowCells();
                RaisePropertyChanged("RowCounterText");
                MovePreviousCommand.RaiseCanExecuteChanged();
                MoveNextCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged("RowColorStyle");
            }
        }

        private void UpdateCurrentRowStyle()
        {
            // rowId must be in rows, because an index of -1 would throw at the indexer below. The
            // style source depends on whether the rows came from the calendar or the grid.
            var index = rows.FindIndex(r => r.Identifier == rowId);
            // Rows for detail are new instances and thus RowStyle wont be updated in the GridProxyModel/CalendarProxyModel
            // That is why we update the RowStyle here again
            rows[index].UpdateRowStyle(isCalendar ? App.Instance.CalendarProxy.Model.Style : App.Instance.GridProxy.Model.Style);
        }
    }
}
