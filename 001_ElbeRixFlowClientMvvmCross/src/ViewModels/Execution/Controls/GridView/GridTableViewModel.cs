/*
 * Adapts a grid control's state for display as a table cell: nearly every flag and command is
 * forwarded from the wrapped GridViewModel, and label text is built from the current flow
 * session's translations. Nothing is cached, so each property read sees the parent's rows and the
 * session at that moment. The row-selection summary and the "show more" text are derived from the
 * parent's rows, counted against a fixed visible-row limit.
 */
using System.Linq;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Engine.Runtime.UI.Grid;
using ElbeRix.Flow.Strings;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.GridView
{
    public class GridTableViewModel : MvxNotifyPropertyChanged, IExecutionCell
    {
        /// <summary>
        /// Rows beyond this count are not shown directly; a grid with 20 rows shows a "show more"
        /// button for the remaining 5.
        /// </summary>
        public const int MAX_ROWS = 15;
        private readonly GridViewModel gridViewModel;

        public GridTableViewModel(GridViewModel gridViewModel)
        {
            // The parent is fixed at construction and backs Parent and ControlViewModel, so both
            // return the same instance.
            this.gridViewModel = gridViewModel;
        }

        public GridViewModel Parent
        {
            get
            {
                return gridViewModel;
            }

        }
        public string Prompt
        {
            get
            {
                return Parent.Prompt;
            }
        }


        public bool AllowAdd
        {
            get
            {
                return Parent.AllowAdd;
            }
        }
        public bool AllowDelete
        {
            get
            {
                return Parent.AllowDelete;
            }
        }

        public string DeleteButtonText
        {
            get
            {
                // Translations are looked up through the global App.Instance state on every get,
                // so labels follow whichever session is active when the binding reads them.
                return App.Instance.State.RuntimeSession.FlowSession.Translations.Delete;
            }
        }

        public string SelectedRowsCount
        {
            get
            {
                // The Any check returns an empty string when nothing is selected; with 3 selected
                // rows the result is "3 " followed by the RowSelectedPostFix translation.
                if (Parent.Rows.Any(r => r.IsSelected))
                {
                    var count = Parent.Rows.Count(r => r.IsSelected);
                    return count + " " + App.Instance.State.RuntimeSession.FlowSession.Translations.RowSelectedPostFix;
                }
                return string.Empty;
            }
        }
        public bool HasSelectedRowsCount
        {
            get
            {
                return Parent.Rows.Any(r => r.IsSelected);
            }
        }
        public bool MultiSelect
        {
            get
            {
                return Parent.MultiSelect;
            }
        }
        public IMvxCommand AddRowCommand
        {
            get
            {
                return Parent.AddRowCommand;
            }
        }
        public IMvxCommand DeleteSelectedRowCommand
        {
            get
            {
                return Parent.DeleteSelectedRowsCommand;
            }
        }
        public IMvxCommand SelectAllCommand
        {
            get
            {
                return Parent.SelectAllCommand;
            }
        }
        public IMvxCommand ShowFullscreenCommand
        {
            get
            {
                return Parent.ShowFullscreenCommand;
            }
        }

        public bool ShouldTakeFullTabletWidth
        {
            // The grid table cell asks for the full width on tablets in every case.
            get { return true; }
        }

        public ControlViewModelBase ControlViewModel
        {
            get { return gridViewModel; }
        }

        public string AddButtonText
        {
            get
            {
                return "+ " + App.Instance.State.RuntimeSession.FlowSession.Translations.AddRow;
            }
        }
        public string AddedRowsText
        {
            get
            {
                return "Added rows";
            }
        }
        public bool HasAddedRows
        {
            get
            {
                return Parent.AddedRows.Any();
            }
        }
        public string SelectButtonText
        {
            get
            {
                return Parent.SelectButtonText;
            }
        }
        public bool ShowMoreButtonVisible
        {
            get
            {
                // The button appears only when there are more than 15 rows; 15 rows exactly keeps
                // it hidden.
                return Parent.RowCount > MAX_ROWS;
            }
        }
        public string ShowMoreText
        {
            get
            {
                // The count is RowCount minus 15 even when that is zero or negative, so the text
                // only makes sense while ShowMoreButtonVisible is true.
                return string.Format("{0} {1} {2}", 
                    App.Instance.State.RuntimeSession.FlowSession.Translations.Show,
                    Parent.RowCount - MAX_ROWS,
                    App.Instance.State.RuntimeSession.FlowSession.Translations.MoreRows);
            }
        }
    }
}
