/*
 * Lists the sub-tasks created by an item creation step and offers commands to remove a created
 * item or reopen it as a new sub-workflow job. Items is rebuilt from the model on every read, so
 * each change to the model's list needs a change notification for Items. Both commands are enabled
 * only for items whose IsRemovable is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Engine;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Strings;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class ItemCreationSubTaskViewModel : SubTaskViewModel
    {
        public new ItemCreationSubTask Model { get { return (ItemCreationSubTask)base.Model; } }

        public IEnumerable<CreatedSubTaskViewModel> Items
        {
            get
            {
                // Builds new item view models on each read, so instances are not kept between
                // reads. Each one takes this control's icon and theme color.
                return Model.Items.Select(i => new CreatedSubTaskViewModel(i, IconString, ThemeColor));
            }
        }

        public ItemCreationSubTaskViewModel()
        {
            // Removal is asynchronous because it waits for a confirmation dialog, while reverting
            // runs synchronously.
            RemoveSubtaskCommand = new AsyncCommand<CreatedSubTaskViewModel>(vm => RemoveSubtask(vm), vm => CanRemoveSubtask(vm));
            StartNewOrRevertCreatedSubtaskCommand = new MvxCommand<object>(vm => RevertCreatedSubtask(vm), vm => CanRevertCreatedSubtask(vm));
        }

        public IMvxCommand RemoveSubtaskCommand { get; private set; }
        public IMvxCommand StartNewOrRevertCreatedSubtaskCommand { get; private set; }

        private bool CanRemoveSubtask(object vm)
        {
            var subtask = vm as CreatedSubTaskViewModel;
            return (subtask != null) && subtask.IsRemovable;
        }
        private async Task RemoveSubtask(object item)
        {
            if(item is CreatedSubTaskViewModel)
            {
                var vm = (CreatedSubTaskViewModel)item;
                var translations = App.Instance.State.Session.Translations;
                // Asks for confirmation with text such as "Remove 'Name'". Only a confirmed dialog
                // removes the item; cancelling leaves the model and list unchanged.
                if(await Mvx.Resolve<IDialogService>().ShowDialog(string.Empty, translations.Remove + " '" + vm.Text + "'", translations.Remove, translations.Cancel, true))
                {
                    this.Model.RemoveSubtask(vm.Model);
                    RaisePropertyChanged<IEnumerable<CreatedSubTaskViewModel>>(() => Items);
                    // Published only after the model is changed and Items has been refreshed, with
                    // this view model as the message's source.
                    Mvx.Resolve<IMvxMessenger>().Publish(new SubTaskFinishedMessage(this));
                }
            }
        }

        private bool CanRevertCreatedSubtask(object item)
        {
            var vm = item as CreatedSubTaskViewModel;
            return (vm != null) && vm.IsRemovable;
        }
        /// <summary>
        /// Reverts the created sub-task into a new sub-workflow job and then removes it. It opens
        /// that job and saves the session state after navigating. Only removable items pass
        /// CanRevertCreatedSubtask.
        /// </summary>
        private void RevertCreatedSubtask(object item)
        {
            if (item is CreatedSubTaskViewModel) {
                var vm = (CreatedSubTaskViewModel)item;
                var session = App.Instance.State.RuntimeSession;
                var supplier = parentJob.CreateEmbeddedWorkflowSupplier(session);
                // Reverting needs the parent job's embedded-workflow supplier and its child
                // context creator. The resulting execution is then wrapped in a sub-workflow job
                // named after the item and given its icon.
                var execution = vm.Model.Revert(supplier, parentJob.ChildContextCreator);
                var job = parentJob.CreateSubWorkflowJob(execution, vm.Text, vm.IconString);
                Model.RemoveSubtask(vm.Model);
                // All navigation parameters are strings: the new job's execution identity, this
                // control's theme color and a SUBWORKFLOW entry with an empty value. State is
                // saved only after navigation is requested.
                ShowViewModel<ExecutionViewModel>(new Dictionary<string, string> { { "job_id", job.ExecutionIdentity.ToString() }, { "THEME_COLOR", ThemeColor }, { "SUBWORKFLOW", String.Empty } });
                App.Instance.SaveState(session);
            }
        }

        protected override void OnSubtaskFinished(SubTaskFinishedMessage message)
        {
            base.OnSubtaskFinished(message);
            // Runs after the base handling, because the model's item list may have changed.
            RaisePropertyChanged<IEnumerable<CreatedSubTaskViewModel>>(() => Items);
        }
    }
}
