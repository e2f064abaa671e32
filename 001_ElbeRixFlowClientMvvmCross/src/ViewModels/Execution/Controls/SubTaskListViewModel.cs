/*
 * Control view model for a list of sub-tasks inside a job step. The constructor creates one row
 * view model per sub-task, registers each sub-task in the app-wide proxy, and gives every row the
 * same select command. Selecting a row either opens the item-creation or check-list screen by job
 * and sub-task identity, or, for a verb sub-task, starts a sub-workflow from the active parent job
 * and opens it as a new execution. The view reaches the rows as control sub-cells by position.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Engine.Runtime.UI;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class SubTaskListViewModel: ControlViewModelBase
    {
        /// <summary>
        /// Icon scale shared by the list rows and the header cells.
        /// </summary>
        public static readonly float SUB_TASK_ICON_SCALE = 0.7f;
        private Guid jobId;
        private MvxSubscriptionToken token;

        public SubTaskListViewModel(SubTaskListItem model, string themeColor, Guid jobId, StepViewModelBase container)
            : base(model, container)
        {
            SubTasks = new List<SubTaskListItemViewModel>();
            this.jobId = jobId;
            // Created before InitSubTasks because each row stores this command reference when it
            // is built.
            SelectSubTaskCommand = new AsyncCommand<SubTaskListItemViewModel>(subTask => SelectSubTask(subTask), subTask => CanSelectSubTask(subTask));
            InitSubTasks(model.SubTasks, themeColor);
        }

        public SubTaskListItem Model { get { return (SubTaskListItem) base.Model; } }

        public List<SubTaskListItemViewModel> SubTasks { get; private set; }

        /// <summary>
        /// Each row counts as one sub-cell. GetControlSubCellViewModel indexes SubTasks directly,
        /// so pos must be in 0..Count-1.
        /// </summary>
        public override int ControlSubCellCount { get { return SubTasks.Count; } }

        public override IExecutionCell GetControlSubCellViewModel(int pos)
        {
            return SubTasks[pos];
        }

        public IMvxCommand SelectSubTaskCommand { get; private set; }

        private bool CanSelectSubTask(SubTaskListItemViewModel subTask)
        {
            // Matches the row's IsStartable rule: selection is disabled only for a verb sub-task
            // that cannot run.
            var verb = subTask.SubTask as VerbSubTask;
            return verb == null || verb.CanRunSubTask;
        }

        private async Task SelectSubTask(SubTaskListItemViewModel subTask)
        {
            // Sub-task kinds are tested in this order. A sub-task that matches none of them does
            // nothing.
            if (subTask.SubTask is ItemCreationSubTask)
            {
                // The target screen receives the job and sub-task identities as strings plus the
                // row's theme color, under these key names.
                var bundle = new MvxBundle(new Dictionary<string, string>
                                               {
                                                   { "job_id", jobId.ToString() },
                                                   { "sub_task_id", subTask.SubTask.Identity.ToString() },
                                                   { "THEME_COLOR", subTask.ThemeColor }
                                               });
                ShowViewModel<ItemCreationSubTaskViewModel>(bundle);
            }
            else if (subTask.SubTask is CheckListSubTask)
            {
                var bundle = new MvxBundle(new Dictionary<string, string>
                                               {
                                                   { "job_id", jobId.ToString() },
                                                   { "sub_task_id", subTask.SubTask.Identity.ToString() },
                                                   { "THEME_COLOR", subTask.ThemeColor }
                                               });
                ShowViewModel<CheckListSubTaskViewModel>(bundle);
            }
            else if (subTask.SubTask is VerbSubTask)
            {
                // Subscribes before starting, so a finished message can remove the subscription
                // again. The token field holds only the latest subscription.
                token = Mvx.Resolve<IMvxMessenger>().Subscribe<SubTaskFinishedMessage>(OnVerbSubtaskFinished);
                var runtimeSession = App.Instance.State.RuntimeSession;

                var parentJob = runtimeSession.GetActiveJob(jobId);
                try
                {
                    // The sub-task starts on the thread pool with the parent job's embedded
                    // workflow supplier, its child context creator and the trinket space of the
                    // current step. The result is then wrapped in a sub-workflow job that carries
                    // the row's text and icon.
                    var subWorkflow = await Task.Run(() => 
                        subTask.SubTask.StartNew(parentJob.CreateEmbeddedWorkflowSupplier(runtimeSession), parentJob.ChildContextCreator, parentJob.GetTrinketSpaceForCurrentStep()));
                    var subJob = parentJob.CreateSubWorkflowJob(subWorkflow, subTask.Text, subTask.IconString);

                    // Navigation uses the new sub-job's execution identity. The SUBWORKFLOW key
                    // carries an empty value, so only its presence is set here.
                    var bundle = new MvxBundle(new Dictionary<string, string>
                                                   {
                                                       { "job_id", subJob.ExecutionIdentity.ToString() },
                                                       { "THEME_COLOR", subTask.ThemeColor },
                                                       { "SUBWORKFLOW", string.Empty }
                                                   });
                    ShowViewModel<ExecutionViewModel>(bundle);
                }
                catch (Exception e)
                {
                    // Any failure while starting is shown to the user as its message and does not
                    // propagate out of the command. No navigation happens in that case.
                    Mvx.Resolve<IErrorService>().ShowUserError(e.Message, false);
                }
            }
        }

        private void InitSubTasks(IEnumerable<SubTask> subTasks, string themeColor)
        {
            // The index counts from 0 in enumeration order and feeds each row's control prefix.
            var index = 0;
            foreach (var subTask in subTasks)
            {
                var viewModel = new SubTaskListItemViewModel(subTask, themeColor, SelectSubTaskCommand, this, index++);

                // Every sub-task is registered in the app-wide proxy by identity, replacing any
                // earlier entry, so the last list built wins for a shared identity.
                if (App.Instance.SubTaskProxy.ContainsKey(subTask.Identity))
                    App.Instance.SubTaskProxy[subTask.Identity] = subTask;
                else
                    App.Instance.SubTaskProxy.Add(subTask.Identity, subTask);

                SubTasks.Add(viewModel);
            }
        }

        private void OnVerbSubtaskFinished(SubTaskFinishedMessage message)
        {
            // Removes the subscription made when a verb sub-task was started, on the first
            // finished message from any sub-task.
            Mvx.Resolve<IMvxMessenger>().Unsubscribe<SubTaskFinishedMessage>(token);
        }
    }
}
