/*
 * Presents a flow engine grid item to MvvmCross views, either vertically (a layout-buttons sub
 * cell plus one table sub cell) or horizontally (the buttons sub cell plus one sub cell per
 * visible row and visible column). Positions coming from the view count only visible columns, and
 * GetIndexFromVisibleIndex turns them into model column indices before most cell lookups. Row
 * editing goes through ShowRowDetailView, which stores this grid in App.Instance.GridProxy and
 * passes the row id and this grid's Guid. RefreshGrid then handles the GridUpdateMessage carrying
 * that Guid. After structural changes the grid publishes ControlSubcellChangedMessage so the sub
 * cell count and sub cells are asked for again. The chosen layout is kept in shared preferences
 * under one key.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Engine;
using ElbeRix.Flow.Engine.Runtime.UI.Grid;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.GridView;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Strings;
using ElbeRix.Framework.Util;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.GridView
{
    public class GridViewModel : InputControlViewModelBase<object>
    {
        public Translations Translations { get { return App.Instance.State.Session.Translations; } }
        /// <summary>
        /// Narrows the base model to a GridItem with a direct cast, so building this view model
        /// around any other model type makes this getter throw InvalidCastException.
        /// </summary>
        public new ElbeRix.Flow.Engine.Runtime.UI.GridItem Model { get { return (ElbeRix.Flow.Engine.Runtime.UI.GridItem)base.Model; } }
        public string Prompt { get { return this.Model.Prompt; } }
        public bool AllowAdd { get { return this.Model.AllowAdd; } }
        public bool AllowDelete { get { return this.Model.AllowDelete; } }
        public bool IsSelectable { get { return this.Model.IsSelectable; } }
        public bool MultiSelect { get { return this.Model.MultiSelect; } }
        /// <summary>
        /// Counts only visible columns, so column positions from the view skip columns hidden in
        /// the model.
        /// </summary>
        public int ColumnCount { get { return this.Model.Columns.Count((ElbeRix.Flow.Engine.Runtime.UI.Grid.GridColumn c) => c.IsVisible); } }
        public override bool IsInputControl
        {
            get { return !Model.Template.IsReadOnly; }
        }
        public int RowCount { get { return this.Model.Rows.VisibleCount; } }
        /// <summary>
        /// Horizontal layout needs one cell per visible row and column, e.g. 4 visible rows and 3
        /// visible columns give 12.
        /// </summary>
        public int CellCount { get { return RowCount * ColumnCount; } }
        protected override object ModelValue { get; set; }

        /// <summary>
        /// Holding the token keeps the GridUpdateMessage subscription alive, because MvvmCross
        /// drops a subscription once its token is collected.
        /// </summary>
        private readonly MvxSubscriptionToken token;

        public IEnumerable<GridRow> Rows { get { return Model.Rows.VisibleRows; } }
        public IEnumerable<GridRow> AddedRows
        {
            // Rows still in the Added state.
            get { return Model.Rows.VisibleRows.Where((GridRow row) => { return row.State == GridRowState.Added; }); }
        }
        public IEnumerable<GridRow> TopRowList
        {
            // At most the first 15 visible rows that are not in the Added state.
            get { return Model.Rows.VisibleRows.Where((GridRow row) => { return row.State != GridRowState.Added; }).Take(15); }
        }
        /// <summary>
        /// Every grid on screen subscribes to the same message type, so this per-instance Guid is
        /// how RefreshGrid recognises messages meant for this grid.
        /// </summary>
        private Guid MyGuid { get; } = Guid.NewGuid();
        /// <summary>
        /// Counts selected rows among visible rows only.
        /// </summary>
        public string NavbarText { get { return Rows.Count(r => r.IsSelected).ToString() + " row(s) selected"; } }

        public GridViewModel(ElbeRix.Flow.Engine.Runtime.UI.GridItem model, StepViewModelBase container) : base(model, container)
        {
            // The handler is held weakly, so the subscription does not keep this view model alive.
            this.token = Mvx.Resolve<IMvxMessenger>().Subscribe<GridUpdateMessage>(new Action<GridUpdateMessage>(this.RefreshGrid), MvxReference.Weak, null);
            this.SetLayoutCommand = new MvxCommand<GridLayout>((GridViewModel.GridLayout layout) => this.SetLayout(layout));
            this.AddRowCommand = new AsyncCommand(() => this.AddRow());
            this.SelectAllCommand = new MvxCommand(new Action(this.SelectAll));
            this.SelectRowCommand = new MvxCommand<GridRow>(new Action<GridRow>((GridRow row) => SelectRow(row)));
            this.DeleteSelectedRowsCommand = new AsyncCommand(() => DeleteSelectedRows());
            ShowFullscreenCommand = new MvxCommand(() => ShowFullscreen());
            // The stored flag defaults to true, so a device that never switched layout starts
            // vertical.
            if (Mvx.Resolve<ISharedPreferencesService>().GetSharedBool(GRID_LAYOUT_VERTICAL_KEY, true))
            {
                this.SelectedLayout = GridViewModel.GridLayout.Vertical;
            }
            else
            {
                this.SelectedLayout = GridViewModel.GridLayout.Horizontal;
            }
        }

        public override int ControlSubCellCount
        {
            get
            {
                if (SelectedLayout == GridLayout.Vertical)
                {
                    //first sub cell: buttons for switching layout
                    //second sub cell: the grid
                    return 2;
                }
                else
                {
                    // The extra 1 is position 0, the layout buttons. For example, 4 rows by 3
                    // columns give 13 sub cells.
                    return CellCount + 1;//only for horizontal layout!!!
                }
            }
        }

        public override IExecutionCell GetControlSubCellViewModel(int pos)
        {
            if (pos == 0)
            {
                return new GridLayoutButtonsViewModel(this);
            }
            // Checked before the layout, so with no visible rows every position after 0 yields the
            // empty placeholder.
            if (Model.Rows.VisibleCount == 0)
            {
                return new GridEmptyViewModel(this);
            }
            else if (SelectedLayout == GridLayout.Vertical)
            {
                return new GridTableViewModel(this);
            }
            //else Horizontal layout
            else
            {
                // Positions from 1 are laid out row by row. With 3 visible columns, position 5
                // gives offset 4, which is column 1 of row 1.
                var columnIndex = (pos - 1) % ColumnCount;
                var rowIndex = (pos - 1) / ColumnCount;
                bool isFirstCellOfRow = (columnIndex == 0);
                string columnHeader = GetColumnheader(columnIndex);
                var cellText = GetCelltextAtIndex(rowIndex, columnIndex);
                var rowId = GetRowIdFromIndex(rowIndex);

                // Integer division picks the middle column: 3 columns give index 1 and 4 columns
                // give index 2.
                int halfPositionIndex = ColumnCount / 2;
                bool isMiddleCell = (columnIndex == halfPositionIndex);

                int lastPositionIndex = ColumnCount - 1;
                bool isLastColumn = (columnIndex == lastPositionIndex);

                string cellStyle = GetCellStyleAtIndex(rowIndex, columnIndex);
                string rowStyle = GetRowStyleAtIndex(rowIndex);

                // D3 pads both indices to three digits, e.g. column 2 of row 10 becomes prefix +
                // "c002_r010_".
                string identifier = this.ControlIndexPrefix + "c" + columnIndex.ToString("D3") + "_r" + rowIndex.ToString("D3") + "_";
                return new GridHorizontalCellViewModel(isFirstCellOfRow, isMiddleCell, isLastColumn, columnHeader, cellText, rowId, cellStyle, rowStyle, this, identifier);
            }
        }

        public IMvxCommand SetLayoutCommand { get; private set; }
        public IMvxCommand AddRowCommand { get; private set; }
        public IMvxCommand SelectAllCommand { get; private set; }
        public IMvxCommand SelectRowCommand { get; private set; }
        public IMvxCommand DeleteSelectedRowsCommand { get; internal set; }
        public GridViewModel.GridLayout SelectedLayout { get; private set; }
        public IMvxCommand ShowFullscreenCommand { get; private set; }
        public string SelectButtonText
        {
            get 
            {
                // All is true on an empty sequence, so a grid with no visible rows shows the
                // deselect text.
                if (Rows.All(row => row.IsSelected))
                {
                    return App.Instance.State.RuntimeSession.FlowSession.Translations.DeselectAll;
                }
                else
                {
                    return App.Instance.State.RuntimeSession.FlowSession.Translations.SelectAll;
                }
            }
        }

        public string AddRowText { get { return App.Instance.State.RuntimeSession.FlowSession.Translations.AddRow; } }
        public bool IsEditable { get { return !Model.Template.IsReadOnly; } }

        public bool IsCheckboxColumn(int visibleIndex)
        {
            var index = GetIndexFromVisibleIndex(visibleIndex);
            // The visible position is mapped to the model index first, because Model.Columns also
            // holds hidden columns.
            return Model.Columns[index] is CheckboxColumn;
        }

        public string GetCelltextAtIndex(int rowIndex, int columnIndex)
        {
            // ElementAt walks the visible rows and throws ArgumentOutOfRangeException when
            // rowIndex is past the last visible row.
            var row = Model.Rows.VisibleRows.ElementAt(rowIndex);

            var colIndex = GetIndexFromVisibleIndex(columnIndex);
            var cell = row[colIndex];
            // Checkbox cells always render a check mark or a dash, even without a value. Other
            // cells show DisplayText only when HasValue is true, and an empty string otherwise.
            if (cell is CheckboxCell)
            {
                if ((cell as CheckboxCell).Value)
                {
                    return "✓";
                }
                else
                {
                    return "-";
                }
            }
            else if (cell.HasValue)
            {
                return cell.DisplayText;
            }
            else
            {
                return string.Empty;
            }
        }

        public GridCell.ColumnStyle GetCellAndColumnStyleAtIndex(int rowIndex, int columnIndex)
        {
            var row = Model.Rows.VisibleRows.ElementAt(rowIndex);
            var colIndex = GetIndexFromVisibleIndex(columnIndex);
            return row[colIndex].ColumnColorStyle;
        }

        public string GetCellStyleAtIndex(int rowIndex, int columnIndex)
        {
            var row = Model.Rows.VisibleRows.ElementAt(rowIndex);
            var colIndex = GetIndexFromVisibleIndex(columnIndex);
            return row[colIndex].CellColor;
        }

        public string GetRowStyleAtIndex(int rowIndex)
        {
            var row = Model.Rows.VisibleRows.ElementAt(rowIndex);
            return row.Style;
        }

        public bool IsRowSelected(int rowIndex)
        {
            var row = Model.Rows.VisibleRows.ElementAt(rowIndex);
            return row.IsSelected;
        }
        public string GetColumnheader(int columnIndex)
        {
            var index = GetIndexFromVisibleIndex(columnIndex);
            return Model.Columns[index].Title;
        }
        public GridSizeAndSizeMode GetColumnSizeAndColumnSizeMode(int columnIndex)
        {
            // Filters visible columns directly instead of going through GetIndexFromVisibleIndex.
            // Both give the same column for the same visible position.
            var visibleColumns = Model.Columns.Where((GridColumn c) => c.IsVisible).ToArray<GridColumn>();
            var gridColumn = visibleColumns[columnIndex];
            return new GridSizeAndSizeMode(gridColumn.Size, gridColumn.SizeMode);
        }
        public bool IsRowReadOnly(int rowIndex)
        {
            var row = Model.Rows.VisibleRows.ElementAt(rowIndex);
            return row.IsReadOnly;
        }
        public void EditRow(Guid rowId)
        {
            // Looks the row up by its identifier across all rows, not only visible ones.
            GridRow gridRow = this.Model.Rows[rowId];
            this.ShowRowDetailView(gridRow);
        }
        public void EditRow(int rowIndex)
        {
            // ElementAtOrDefault yields null past the end, so an index past the last visible row
            // opens nothing.
            GridRow row = this.Model.Rows.VisibleRows.ElementAtOrDefault<GridRow>(rowIndex);
            if (row == null)
                return;
            this.ShowRowDetailView(row);
        }

        private void RefreshGrid(GridUpdateMessage message)
        {
            // For MoveNext the next row is found here, before the row may be deleted below, and
            // only for a message meant for this grid. Single throws if CurrentRowId is not exactly
            // one visible row. It opens the row after the current one, and nothing if that row does
            // not exist.
            if (message.DetailViewCloseAction == GridUpdateMessage.CloseAction.MoveNext && message.GridIdentity == MyGuid)
            {
                var currentRow = Model.Rows.VisibleRows.Single(row => row.Identifier == message.CurrentRowId);
                var next = Model.Rows.VisibleRows.NextItemOrNull(currentRow);
                if (next != null)
                {
                    ShowRowDetailView(next);
                }
            }
            // Messages from other grids stop here, after the MoveNext branch above has checked
            // identity on its own.
            if (message.GridIdentity != MyGuid)
                return;

            // Guid.Empty means the message names no row, so nothing is deleted.
            if (message.ShouldDelete && message.CurrentRowId != Guid.Empty)
            {
                this.Model.DeleteRow(message.CurrentRowId);
            }
            // When the current row is kept, the detail view moves on to the next visible row, if
            // there is one; for MoveNext the branch above has already opened it.
            if (!message.ShouldDelete && message.CurrentRowId != Guid.Empty && message.DetailViewCloseAction != GridUpdateMessage.CloseAction.MoveNext)
            {
                var currentRow = Model.Rows.VisibleRows.Single(row => row.Identifier == message.CurrentRowId);
                var next = Model.Rows.VisibleRows.NextItemOrNull(currentRow);
                if (next != null)
                {
                    this.ShowRowDetailView(next);
                }
            }
            // Every message for this grid ends by announcing changed sub cells and a changed
            // Model, whether or not a row was deleted or opened.
            Mvx.Resolve<IMvxMessenger>().Publish<ControlSubcellChangedMessage>(new ControlSubcellChangedMessage(this));
            this.RaisePropertyChanged("Model");
        }

        private void SetLayout(GridViewModel.GridLayout layout)
        {
            this.SelectedLayout = layout;
            // Stores true only for Vertical, matching the constructor, which reads the flag back
            // with true as its default.
            Mvx.Resolve<ISharedPreferencesService>().PutSharedBool(GRID_LAYOUT_VERTICAL_KEY, layout == GridViewModel.GridLayout.Vertical);
            this.RaisePropertyChanged("SelectedLayout");
            // The sub cell count depends on SelectedLayout, so listeners are told the sub cells
            // changed.
            Mvx.Resolve<IMvxMessenger>().Publish<ControlSubcellChangedMessage>(new ControlSubcellChangedMessage(this));
        }

        private async Task AddRow()
        {
            // The new row from AppendRow is opened in the detail view at once, inside the awaited
            // task.
            await Task.Run(() =>
            {
                var row = Model.AppendRow();
                this.ShowRowDetailView(row);
            });
        }

        private async Task DeleteSelectedRows()
        {
            // Rows are deleted only when the dialog returns true; its message states how many
            // visible rows are selected.
            if (await Mvx.Resolve<IDialogService>().ShowDialog("Delete " + Rows.Count(r => r.IsSelected).ToString() + " rows?", "Are you sure?", "Yes", "No"))
            {
                // ToList copies the selected rows first, so deleting them does not change the
                // sequence being walked.
                Rows.Where(r => r.IsSelected).ToList().ForEach(row => {this.Model.DeleteRow(row.Identifier); });
                this.RaisePropertyChanged("Model");
                Mvx.Resolve<IMvxMessenger>().Publish<ControlSubcellChangedMessage>(new ControlSubcellChangedMessage(this));
            }

        }

        private void SelectRow(GridRow selectedRow)
        {
            // Single-select mode clears every other visible row before toggling this one. If A is
            // selected and B is tapped, A is cleared and B becomes selected. Tapping B again
            // clears it.
            if (!MultiSelect && Rows.Any(x => x.IsSelected))
                Rows.Where(x => x.Identifier != selectedRow.Identifier).ForEach(row => row.IsSelected = false);
            // The row is matched by identifier among visible rows; a row that is not visible is
            // left unchanged.
            var visibleRow = Rows.FirstOrDefault(x => x.Identifier == selectedRow.Identifier);
            if (visibleRow != null)
                visibleRow.IsSelected = !visibleRow.IsSelected;

            this.RaisePropertyChanged("Rows");
            // SelectButtonText depends on whether all rows are selected, so it is raised together
            // with Rows.
            this.RaisePropertyChanged("SelectButtonText");

        }

        private void SelectAll()
        {
            // If any visible row is unselected, all are selected; only when all are already
            // selected are they all cleared.
            if (!Rows.All(row => row.IsSelected))
                Rows.ForEach(row => row.IsSelected = true);
            else
                Rows.ForEach(row => row.IsSelected = false);

            this.RaisePropertyChanged("Rows");
            this.RaisePropertyChanged("SelectButtonText");
        }

        private void ShowRowDetailView(GridRow row)
        {
            App.Instance.GridProxy = this;
            // The bundle carries only strings: the row id, the delete permission and the same Guid
            // that RefreshGrid compares with a message's GridIdentity.
            var bundle = new MvxBundle(new Dictionary<string, string>
            {
                { "GRID_ROW_ID", row.Identifier.ToString()},
                { "GRID_ALLOW_DELETE", AllowDelete.ToString()},
                { "GRID_IDENTITY", MyGuid.ToString()}
            });
            this.ShowViewModel<GridRowDetailViewModel>(bundle, null, null);
        }
        private void ShowFullscreen()
        {   App.Instance.GridProxy = this;
            // Uses the same GridProxy slot as the detail view, but passes no bundle.
            this.ShowViewModel<GridFullscreenViewModel>((IMvxBundle)null, null, null);
        }

        /// <summary>
        /// The shared preferences key for the layout, shared by every grid.
        /// </summary>
        private const string GRID_LAYOUT_VERTICAL_KEY = "GRID_LAYOUT_VERTICAL_KEY";

        public enum GridLayout
        {
            Horizontal,
            Vertical
        }

        /// <summary>
        /// Converts the engine's column size and size mode into this view model's own enums for the
        /// views.
        /// </summary>
        public class GridSizeAndSizeMode
        {
            public GridViewModel.GridColumnSize Size { get; private set; }
            public GridViewModel.GridColumnSizeMode SizeMode { get; private set; }

            public GridSizeAndSizeMode(ElbeRix.Flow.Engine.Model.UI.Grid.GridColumnSize columnSize, ElbeRix.Flow.Engine.Model.UI.Grid.GridColumnSizeMode columnSizeMode)
            {
                // Clip and Fit map one to one. Any other mode, Break included, becomes Break.
                switch (columnSizeMode)
                {
                    case ElbeRix.Flow.Engine.Model.UI.Grid.GridColumnSizeMode.Clip:
                        this.SizeMode = GridViewModel.GridColumnSizeMode.Clip;
                        break;
                    case ElbeRix.Flow.Engine.Model.UI.Grid.GridColumnSizeMode.Fit:
                        this.SizeMode = GridViewModel.GridColumnSizeMode.Fit;
                        break;
                    default:
                        this.SizeMode = GridViewModel.GridColumnSizeMode.Break;
                        break;
                }
                // Small and Medium map one to one. Any other size becomes Large.
                switch (columnSize)
                {
                    case ElbeRix.Flow.Engine.Model.UI.Grid.GridColumnSize.Small:
                        this.Size = GridViewModel.GridColumnSize.Small;
                        break;
                    case ElbeRix.Flow.Engine.Model.UI.Grid.GridColumnSize.Medium:
                        this.Size = GridViewModel.GridColumnSize.Medium;
                        break;
                    default:
                        this.Size = GridViewModel.GridColumnSize.Large;
                        break;
                }
            }

        }

        public enum GridColumnSize
        {
            Small,
            Medium,
            Large,
        }

        public enum GridColumnSizeMode
        {
            Fit,
            Clip,
            Break
        }

        private Guid GetRowIdFromIndex(int rowIndex)
        {
            // Throws ArgumentOutOfRangeException when rowIndex is past the last visible row, like
            // the other ElementAt lookups.
            var row = Model.Rows.VisibleRows.ElementAt(rowIndex);
            return row.Identifier;
        }

        /// <summary>
        /// Walks the model columns, counting visible ones in j until it reaches visibleIndex, and
        /// returns the model index i. For columns [visible, hidden, visible] and visibleIndex 1:
        /// i=0 gives j=0, i=1 is skipped, i=2 gives j=1, so it returns 2.
        /// </summary>
        private int GetIndexFromVisibleIndex(int visibleIndex)
        {
            int i = -1;
            int j = -1;
            while (j < visibleIndex)
            {
                i++;
                if (Model.Columns[i].IsVisible)
                {
                    j++;
                }
            }
            return i;
        }
    }
}
