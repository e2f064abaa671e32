/*
 * Acts as a list cell that forwards its add-row and select-all commands and flags to its parent
 * grid. It adds localized texts taken from the running flow session.
 */
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Engine.Runtime.UI.Grid;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.GridView
{
    public class GridEmptyViewModel : IExecutionCell
    {
        private readonly GridViewModel parent;

        public GridEmptyViewModel(GridViewModel parent)
        {
            this.parent = parent;
        }

        public GridViewModel Parent => parent;

        public bool AllowAdd => Parent.AllowAdd;
        public bool MultiSelect => Parent.MultiSelect;
        public IMvxCommand AddRowCommand => Parent.AddRowCommand;
        public IMvxCommand SelectAllCommand => Parent.SelectAllCommand;


        /// <summary>
        /// Reads the translation on every access, so it follows the current flow session.
        /// </summary>
        public string NoDataToShow => App.Instance.State.RuntimeSession.FlowSession.Translations.NoDataToShow;


        public bool ShouldTakeFullTabletWidth => true;
        public ControlViewModelBase ControlViewModel => parent;
        /// <summary>
        /// Puts "+ " in front of the session's AddRow translation, so a translation of "Add" shows
        /// as "+ Add".
        /// </summary>
        public string AddButtonText => "+ " + App.Instance.State.RuntimeSession.FlowSession.Translations.AddRow;
        public string SelectButtonText => parent.SelectButtonText;
    }




}
