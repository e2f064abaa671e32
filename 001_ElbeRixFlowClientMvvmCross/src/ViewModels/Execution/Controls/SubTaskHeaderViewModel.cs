/*
 * Plain cell model for a sub-task header row. It stores fixed text, an icon name and the owning
 * control's view model, and derives icon data at the shared sub-task icon scale. It raises no
 * change notifications, so its values are fixed after construction.
 */
using ElbeRix.Flow.Client.MvvmCross.Helpers;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class SubTaskHeaderViewModel : IExecutionCell
    {
        public SubTaskHeaderViewModel(string text, string iconString, ControlViewModelBase controlViewModel)
        {
            Text = text;
            IconString = iconString;
            ControlViewModel = controlViewModel;
        }

        public string Text { get; private set; }
        
        public string IconString { get; private set; }
        
        public IconSpec IconSpec { get { return new IconSpec(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE); } }
        
        public string IconIdentifier
        {
            get
            {
                // Yields a native icon path only when a name is set and the app's icon storage
                // holds that icon at the shared scale; otherwise null.
                return IconString != null && App.Instance.IconStorage.Exists(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE)
                           ? App.Instance.IconStorage.GetNativeIconPath(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE)
                           : null;
            }
        }

        public bool ShouldTakeFullTabletWidth { get { return true; } }

        public ControlViewModelBase ControlViewModel { get; private set; }
    }
}
