using ElbeRix.Flow.Engine.Runtime.Step;
using Cirrious.MvvmCross.ViewModels;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution
{
    /// <summary>
    /// Base for all step view models; lists map each step to zero or more sub cells.
    /// </summary>
    public abstract class StepViewModelBase : MvxNotifyPropertyChanged
    {
        public StepViewModelBase(WorkflowStepInstance stepInstance)
        {
            Model = stepInstance;
        }

        public WorkflowStepInstance Model { get; private set; }

        /// <summary>
        /// Returns the number of sub cells; GetStepSubCellViewModel is called for each position below this count
        /// </summary>
        public virtual int GetStepSubCellCount(LayoutDimension dimension)
        {
            return 1;
        }

        /// <summary>
        /// Returns the view model that should be displayed at the given position of your "virtual table"
        /// </summary>
        public virtual object GetStepSubCellViewModel(int pos, LayoutDimension dimension)
        {
            // By default the step itself is the view model for every position.
            return this;
        }

        /// <summary>
        /// Returns true if something from this view model should be displayed in the history
        /// </summary>
        /// <value><c>true</c> if show in history; otherwise, <c>false</c>.</value>
        public virtual bool ShowInHistory
        {
            get
            {
                return false;
            }
        }

        public virtual object GetHistoricalViewModel()
        {
            return this;
        }
    }
}
