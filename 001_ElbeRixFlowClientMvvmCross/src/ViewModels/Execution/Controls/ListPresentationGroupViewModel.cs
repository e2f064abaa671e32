/*
 * Wraps a control view model as a named group cell in a list presentation, and carries a
 * sub-control prefix used for indexing sub-cells.
 */
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class ListPresentationGroupViewModel : IExecutionCell, IControlSubcellIndex
	{

		public ListPresentationGroupViewModel(ControlViewModelBase controlViewModel)
		{
			ControlViewModel = controlViewModel;
		}

        public ControlViewModelBase ControlViewModel
        {
            get;
        }

        public string Name { get; set; }

        /// <summary>
        /// Fixed at true, so group cells span the full width on tablets.
        /// </summary>
        public bool ShouldTakeFullTabletWidth
        {
            get { return true; }
        }

        #region IControlSubcellIndex

        public string SubControlPrefix { get; set; }

        #endregion
    }
}
