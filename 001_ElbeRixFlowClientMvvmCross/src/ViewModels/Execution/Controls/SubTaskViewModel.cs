/*
 * Runs a screen for one sub-task of a running job and starts new embedded workflows from it.
 * InitFromBundle must run before most members are read: it reads the theme color, sub-task id and
 * parent job id from the navigation bundle. It resolves the parent job from the runtime session
 * and the sub-task from the app's sub-task proxy. StartSubWorkflow runs the sub-task's StartNew
 * off the UI thread, makes a child job, saves state, and navigates to the execution screen for
 * that job. Subclasses can override CanStartSubWorkflow and OnSubtaskFinished.
 */
using System;
using System.Collections.Generic;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using System.Threading.Tasks;
using ElbeRix.Flow.Engine.Runtime;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.Runtime;
using Cirrious.MvvmCross.Plugins.Messenger;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class SubTaskViewModel : MvxViewModel
    {
        public Boolean UseTopMargin { get; set; }

        /// <summary>
        /// Keeps the messenger subscription token; with the MvvmCross messenger, a subscription
        /// lasts only while its token is still referenced.
        /// </summary>
        readonly MvxSubscriptionToken token;
        protected Job parentJob;

        public SubTaskViewModel()
        {
            StartCommand = new AsyncCommand(StartSubWorkflow, CanStartSubWorkflow);
            token = Mvx.Resolve<IMvxMessenger>().Subscribe<SubTaskFinishedMessage>(OnSubtaskFinished);
        }

        /// <summary>
        /// Needs InitFromBundle to have set parentJob first.
        /// </summary>
        public Guid ParentJobId => parentJob.ExecutionIdentity;

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);
            ThemeColor = parameters.Data["THEME_COLOR"];
            BackCommand = new MvxCommand(() => { Back(); });
            Guid subTaskId = Guid.Parse(parameters.Data["sub_task_id"]);
            IDictionary<Guid, ISubTask> subTasks = App.Instance.SubTaskProxy;
            Guid parentJobId = Guid.Parse(parameters.Data["job_id"]);
            parentJob = App.Instance.State.RuntimeSession.GetActiveJob(parentJobId);
            // An unknown sub-task id, or a sub-task that is not an OutputSubTask, leaves Model
            // null, and then the members that read Model fail.
            if (subTasks.ContainsKey(subTaskId))
            {
                Model = subTasks[subTaskId] as OutputSubTask;
            }
        }

        public OutputSubTask Model { get; protected set; }
        public IMvxCommand StartCommand { get; private set; }
        public IMvxCommand BackCommand { get; private set; }
        public string Text => Model.Text;
        public Boolean IsComplete => Model.IsComplete;
        public String IconString => Model.IconString;
        public IconSpec IconSpec => new IconSpec(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE);
        public string IconIdentifier
        {
            get
            {
                if (IconString != null && App.Instance.IconStorage.Exists(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE))
                {
                    return App.Instance.IconStorage.GetNativeIconPath(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE);
                }
                return null;
            }
        }

        /// <summary>
        /// Puts "+ " in front of the upper-cased text using invariant casing, so "new" shows as "+
        /// NEW".
        /// </summary>
        public string NewText => "+ " + Model.NewText.ToUpperInvariant();
        public Guid WorkflowVersion => Model.WorkflowVersion;

        public string ThemeColor { get; private set; }
        public string DarkerThemeColor => ColorCalculations.ChangeColorBrightness(ThemeColor, -0.15f);

        protected async Task StartSubWorkflow()
        {
            var runtimeSession = App.Instance.State.RuntimeSession;
            // StartNew runs on a worker thread and gets the parent job's embedded workflow
            // supplier, its child context creator and the trinket space of its current step.
            UserWorkflowExecution execution = await Task.Run(() =>Model.StartNew(
                this.parentJob.CreateEmbeddedWorkflowSupplier(runtimeSession),
                this.parentJob.ChildContextCreator,
                this.parentJob.GetTrinketSpaceForCurrentStep()
            ));

            var job = parentJob.CreateSubWorkflowJob(execution, Model.Text, Model.IconString);
            // Saves state after the child job is created, before leaving the screen.
            App.Instance.SaveState(runtimeSession);

            // Passes the new job's id and the same theme color on to the execution screen, with
            // the SUBWORKFLOW key present and an empty value.
            ShowViewModel<ExecutionViewModel>(new MvxBundle(new Dictionary<string, string>
            {
                {"job_id", job.ExecutionIdentity.ToString()},
                {"THEME_COLOR", ThemeColor},
                {"SUBWORKFLOW", string.Empty},
            }));
        }

        protected virtual bool CanStartSubWorkflow()
        {
            return true;
        }

        private void Back()
        {
            base.Close(this);
        }

        /// <summary>
        /// Left empty here; subclasses override it to react to finished sub-tasks.
        /// </summary>
        protected virtual void OnSubtaskFinished(SubTaskFinishedMessage message)
        {
            
        }
    }
}
