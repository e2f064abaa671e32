/*
 * Acts as the list cell that shows the grid's prompt and layout switch buttons. The command and
 * prompt are copied from the grid once, when built. The selected layout is read from the grid on
 * each access.
 */
using Cirrious.MvvmCross.ViewModels;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.GridView
{
    public class GridLayoutButtonsViewModel : IExecutionCell
    {

        public GridLayoutButtonsViewModel(GridViewModel gridViewModel)
        {
            // This is a one-time copy, so later changes to the grid's command or prompt do not
            // show up here.
            this.SetLayoutCommand = gridViewModel.SetLayoutCommand;
            this.Prompt = gridViewModel.Prompt;
            this.ControlViewModel = gridViewModel;
            this.GridViewModel = gridViewModel;
        }


        public IMvxCommand SetLayoutCommand { get; private set; }

        public string Prompt { get; private set; }
        /// <summary>
        /// Empty and null prompts both count as no prompt; HasNotPromptValue is always the opposite
        /// value.
        /// </summary>
        public bool HasPromptValue => !string.IsNullOrEmpty(Prompt);
        public bool HasNotPromptValue => string.IsNullOrEmpty(Prompt);
        public bool ShouldTakeFullTabletWidth => true;

        public ControlViewModelBase ControlViewModel { get; private set; }
        public GridViewModel GridViewModel { get; private set; }
        //GridViewModel State members
        public GridViewModel.GridLayout SelectedLayout => this.GridViewModel.SelectedLayout;

        /// <summary>
        /// The two flags are read live from the grid, so both are false if the selected layout is
        /// neither Horizontal nor Vertical.
        /// </summary>
        public bool IsHorizontalView => this.GridViewModel.SelectedLayout == GridViewModel.GridLayout.Horizontal;
        public bool IsVerticalView => this.GridViewModel.SelectedLayout == GridViewModel.GridLayout.Vertical;
    }
}
