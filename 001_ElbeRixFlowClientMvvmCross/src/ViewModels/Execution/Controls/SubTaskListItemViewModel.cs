/*
 * Cell view model for one row of a sub-task list. It wraps a sub-task, carries the list's theme
 * color and the shared select command, and builds a per-row control prefix from the parent
 * control's prefix and the row's position. It subscribes to sub-task finished messages. On each
 * message it re-raises Pills and IsStartable so the row refreshes its labels and enabled state.
 */
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Engine.Runtime.UI;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class SubTaskListItemViewModel : MvxViewModel, IExecutionCell
    {
        /// <summary>
        /// Holds the messenger subscription token. MvvmCross messenger subscriptions are weak by
        /// default and stay alive only while the token is referenced.
        /// </summary>
        private readonly MvxSubscriptionToken token;
        private string themeColor;

        public SubTaskListItemViewModel(SubTask subTask, string themeColor, IMvxCommand selectSubTaskCommand, ControlViewModelBase controlViewModel, int index)
        {
            SubTask = subTask;
            this.themeColor = themeColor;
            token = Mvx.Resolve<IMvxMessenger>().Subscribe<SubTaskFinishedMessage>(OnSubtaskFinished);
            SelectSubTaskCommand = selectSubTaskCommand;
            ControlViewModel = controlViewModel;

            // Example: a parent prefix of "c002_" and index 7 give "c002_sub_task007_". D3 pads
            // the index to three digits, and longer indexes are not truncated.
            SubControlPrefix = controlViewModel.ControlIndexPrefix + "sub_task" + index.ToString("D3") + "_";
        }

        public SubTask SubTask { get; private set; }

        public string ThemeColor { get { return themeColor; } }

        /// <summary>
        /// The row background is the theme color passed to the brightness helper with -0.15.
        /// </summary>
        public string BackgroundColor { get { return ColorCalculations.ChangeColorBrightness(themeColor, -0.15f); } }

        public bool IsStartable { get { return IsStartableVerb(SubTask); } }

        private bool IsStartableVerb(SubTask subTask)
        {
            // Only a verb sub-task can be blocked; every other kind counts as startable.
            return !(subTask is VerbSubTask) || ((VerbSubTask) subTask).CanRunSubTask;
        }

        public string IconString { get { return SubTask.IconString; } }

        public IconSpec IconSpec { get { return new IconSpec(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE); } }

        public string IconIdentifier
        {
            get
            {
                return IconString != null && App.Instance.IconStorage.Exists(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE)
                           ? App.Instance.IconStorage.GetNativeIconPath(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE)
                           : null;
            }
        }

        public string Text { get { return SubTask.Text; } }


        public IEnumerable<string> Pills
        {
            get
            {
                var verb = SubTask as VerbSubTask;
                // A null pill list stays null. Null or empty pills are filtered out lazily on each
                // enumeration. Any sub-task that is not a verb is cast to OutputSubTask.
                if (verb != null) return verb.Pills == null ? null : verb.Pills.Where(p => !string.IsNullOrEmpty(p));

                var outputSubTask = (OutputSubTask)SubTask;
                return outputSubTask.Pills == null ? null : outputSubTask.Pills.Where(p => !string.IsNullOrEmpty(p));
            }
        }

        public IMvxCommand SelectSubTaskCommand { get; private set; }

        public bool ShouldTakeFullTabletWidth { get { return true; } }

        public ControlViewModelBase ControlViewModel { get; private set; }

        public string SubControlPrefix { get; private set; }

        /// <summary>
        /// Every finished message refreshes this row, whichever sub-task finished, because the
        /// message content is not inspected.
        /// </summary>
        private void OnSubtaskFinished(SubTaskFinishedMessage message)
        {
            RaisePropertyChanged(() => Pills);
            RaisePropertyChanged(() => IsStartable);
        }
    }
}
