/*
 * Shows a running job's execution on screen. Steps holds one wrapped view model per displayed
 * step, and the last entry is the current step. As the job's listener, the class receives entered,
 * exited, backtrack, finished and handover callbacks and marshals them onto the main thread. There
 * it creates step view models, updates the machine-step service and edits the wrapper's
 * pinned-step list. User commands call into the job through JobBus and then re-raise can-execute
 * state. InitFromBundle reads MainExecutionWrapperViewModel when a theme color or pinned steps are
 * present, so that property should be set before it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Helpers.Events;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.Calendar;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.GridView;
using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Engine.Runtime.Step;
using ElbeRix.Flow.Engine.Runtime.Data;
using ElbeRix.Framework.Util;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{


    /// <summary>
    /// Acts as both the bound view model and the IJobListener passed to job.MoveForward, so engine
    /// callbacks arrive here while a move is in progress.
    /// </summary>
    public class ExecutionViewModel : ViewModelBase, IJobListener
    {
        /// <summary>
        /// Token from the latest checklist-subtask subscription in ActivateChecklist; a new one
        /// overwrites the old, and RefreshSubTaskItem uses it to unsubscribe.
        /// </summary>
        private MvxSubscriptionToken subTaskFinishedToken;
        /// <summary>
        /// The MvvmCross messenger holds subscriptions weakly by default, so keeping this token in
        /// a field keeps ControlSubcellChanged subscribed for the view model's lifetime.
        /// </summary>
        private MvxSubscriptionToken controlSubcellChangedToken;
        private MainExecutionWrapperViewModel mainExecutionWrapperViewModel;
        private bool isShowingHistory;
        /// <summary>
        /// Click debounce flag: ActivateItem sets it and clears it after 1000 ms, so a second tap
        /// within that second is dropped.
        /// </summary>
        private bool isClicked;
        private bool isBusy;
        private Guid owningChecklistItemId;
        private readonly ITopActivityViewConverter topActivityViewConverter;
        private bool hasExpandedPinned;
        private readonly IFileReferenceService fileReferenceService;
        private IMachineStepService machineStepService;
        /// <summary>
        /// Set by Cancel; MoveForward checks it to skip saving job state after the job has been
        /// cancelled.
        /// </summary>
        private bool isCancelled;
        /// <summary>
        /// True when the bundle carried CHECKLIST_ITEM_ID, which changes how PauseWorkFlow and
        /// Cancel report the subtask.
        /// </summary>
        private bool isCheckListSubtask => owningChecklistItemId != Guid.Empty;
        public event EventHandler EnteredStepEvent;

        public event EventHandler UserStepCompletedEvent;

        public event EventHandler FocusedControlEvent;

        public event EventHandler<InputCompletetedEvent> OnInputCompletedEvent;

        /// <summary>
        /// Padding applies only when the wrapper has pinned steps, a current step exists, that step
        /// is not itself pinned and the view is in portrait.
        /// </summary>
        public bool ExecutionViewPadding
        {
            get
            {
                return MainExecutionWrapperViewModel.ContextualViewModel.HasPinnedSteps && CurrentStepOrNull != null && !CurrentStepOrNull.Model.IsPinned() && !IsLandScape;
            }
        }

        /// <summary>
        /// Same test as ExecutionViewPadding without the landscape check, for layouts that pad in
        /// both orientations.
        /// </summary>
        public bool ExecutionViewPaddingWithoutLand
        {
            get
            {
                return MainExecutionWrapperViewModel.ContextualViewModel.HasPinnedSteps && CurrentStepOrNull != null && !CurrentStepOrNull.Model.IsPinned();
            }
        }



        /// <summary>
        /// Services come from the MvvmCross IoC container. Commands are created before the
        /// collection handler is attached because the handler's targets read MoveForwardCommand.
        /// </summary>
        public ExecutionViewModel()
        {
            machineStepService = Mvx.Resolve<IMachineStepService>();
            fileReferenceService = Mvx.Resolve<IFileReferenceService>();
            topActivityViewConverter = Mvx.Resolve<ITopActivityViewConverter>();
            Steps = new ResettableCollection<WithCommand<StepViewModelBase>>();
            InitializeCommands();

            // Keeps the per-step PropertyChanged hookup in step with the collection: added steps
            // are subscribed and removed ones are unsubscribed, so a change on a listed step
            // re-queries MoveForwardCommand.
            Steps.CollectionChanged += (sender, args) =>
                                      {
                                          RaisePropertyChanged(() => CurrentStepOrNull);
                                          RaisePropertyChanged(() => IsBusyIndicatorVisible);
                                          RaisePropertyChanged(() => ExecutionViewPadding);
                                          if(args.NewItems != null)
                                              foreach (var item in args.NewItems.Cast<WithCommand<StepViewModelBase>>())
                                                  item.Item.PropertyChanged += StepOnPropertyChanged;

                                          if(args.OldItems != null)
                                              foreach (var item in args.OldItems.Cast<WithCommand<StepViewModelBase>>())
                                                  item.Item.PropertyChanged -= StepOnPropertyChanged;
                                      };
            controlSubcellChangedToken = Mvx.Resolve<IMvxMessenger>().Subscribe<ControlSubcellChangedMessage>(ControlSubcellChanged);
        }

        public event EventHandler CanCancelExecutionChanged;

        public bool IsShowingHistory => isShowingHistory;

        /// <summary>
        /// False when Steps is empty, since Any has nothing to match.
        /// </summary>
        public bool IsHistoryButtonEnabled => Steps.Any(s => s.Item.ShowInHistory);

        public MvxCommand ShowHistoryCommand { get; private set; }
        public MvxCommand HideHistoryCommand { get; private set; }
        public MvxCommand ToggleHistoryCommand { get; private set; }
        /// <summary>
        /// Both history labels come from the wrapper's translations in upper case;
        /// HistoryButtonText picks one by the current history state.
        /// </summary>
        public string HistoryText => MainExecutionWrapperViewModel.Translations.History.ToUpper();
        public string HideHistoryText => MainExecutionWrapperViewModel.Translations.Back.ToUpper();
        public string HistoryButtonText => IsShowingHistory ? HideHistoryText : HistoryText;
        public bool IsSubWorkflow { get; private set; }


        public MainExecutionWrapperViewModel MainExecutionWrapperViewModel
        {
            get { return mainExecutionWrapperViewModel; }
            set
            {
                mainExecutionWrapperViewModel = value;
                RaisePropertyChanged(() => MainExecutionWrapperViewModel);
            }
        }

        /// <summary>
        /// A property change on any listed step may change whether the job can move on, so the
        /// forward command is re-queried.
        /// </summary>
        private void StepOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            MoveForwardCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// SUBWORKFLOW is checked only for presence; THEME_COLOR is copied to the wrapper as well.
        /// job_id must be present and be a valid Guid, or the lookup or Guid.Parse throws. The
        /// running job is wrapped in JobBus before the step list is built from its trail. A job for
        /// which IsAtBOW is true is then moved forward at once.
        /// </summary>
        protected override void InitFromBundle(IMvxBundle parameters)
        {
            if (parameters.Data.ContainsKey("SUBWORKFLOW"))
            {
                IsSubWorkflow = true;
            }

            if (parameters.Data.ContainsKey("THEME_COLOR"))
            {
                ThemeColor = parameters.Data["THEME_COLOR"];
                mainExecutionWrapperViewModel.ThemeColor = ThemeColor;
            }

            if (parameters.Data.ContainsKey("CHECKLIST_ITEM_ID"))
            {
                // Guid.Parse throws FormatException if the value is not a Guid, which stops
                // initialization.
                owningChecklistItemId = Guid.Parse(parameters.Data["CHECKLIST_ITEM_ID"]);
            }

            var jobId = Guid.Parse(parameters.Data["job_id"]);
            var runningJob = App.Instance.State.RuntimeSession.GetRunningJob(jobId);
            JobBus = new JobExceptionHandlingBus(runningJob, this.MainExecutionWrapperViewModel);

            RaisePropertyChanged(() => ThemeColor);

            // JobBus must be set first, because the step list is built from JobBus.Job.Trail.
            AddExistingStepViewModels();

            if (runningJob.IsAtBOW)
            {
                MoveForwardCommand.Execute();
            }

            base.InitFromBundle(parameters);
        }

        /// <summary>
        /// No-op unless the current step is a user step; an index outside its Controls list throws.
        /// </summary>
        public void FocusLastFocused(int index)
        {
            if(CurrentStepOrNull is UserStepViewModel currentUserStep){
                currentUserStep.Controls[index].TakeFocus();
            }
        }

        /// <summary>
        /// Returns the position of the first focused control in the current user step. It returns
        /// null when the current step is not a user step or no control is focused, and
        /// FocusLastFocused takes this index back.
        /// </summary>
        public int? LastFocusedIndexOrNull()
        {
            var lastFocusedControlOrNull = (CurrentStepOrNull as UserStepViewModel)?.Controls.FirstOrDefault(control => control.IsFocused);
            return lastFocusedControlOrNull == null ? (int?)null 
                : ((UserStepViewModel) CurrentStepOrNull).Controls.FindIndex(lastFocusedControlOrNull);
        }

        private JobExceptionHandlingBus JobBus { get; set; }

        public Guid JobId => JobBus.Job.ExecutionIdentity;

        public Guid? ProcessId => JobBus.Job.ProcessIdentity;

        /// <summary>
        /// Unlike InitFromBundle, it does not look the job up again. The step list is rebuilt from
        /// the job JobBus already holds, so JobBus must be set, and a missing job_id key still
        /// throws.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            if (state.Data.ContainsKey("THEME_COLOR"))
            {
                ThemeColor = state.Data["THEME_COLOR"];
            }
            var jobId = Guid.Parse(state.Data["job_id"]);
            AddExistingStepViewModels();

            base.ReloadFromBundle(state);
        }

        /// <summary>
        /// Writes the same two keys that ReloadFromBundle reads back.
        /// </summary>
        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            bundle.Data["job_id"] = JobBus.Job.ExecutionIdentity.ToString();
            bundle.Data["THEME_COLOR"] = ThemeColor;
        }


        /// <summary>
        /// After raising the derived properties, it re-subscribes the current user step for control
        /// completion, then raises a change for every property.
        /// </summary>
        public void Refresh()
        {
            RaisePropertyChanged(() => CurrentStepOrNull);
            RaisePropertyChanged(() => IsBusyIndicatorVisible);
            RaisePropertyChanged(() => ExecutionViewPadding);
            RaisePropertyChanged(() => IsBusy);

            if(CurrentStepOrNull is UserStepViewModel userStep)
                userStep.SubScribeForControlCompleted();

            ShowHistoryCommand.RaiseCanExecuteChanged();

            RaiseAllPropertiesChanged();
        }

        public ResettableCollection<WithCommand<StepViewModelBase>> Steps { get; private set; }
        /// <summary>
        /// CanMoveForward reads IsBusy, so the setter re-queries the forward and history commands
        /// as well as the indicator.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                RaisePropertyChanged(() => IsBusy);
                RaisePropertyChanged(() => IsBusyIndicatorVisible);
                MoveForwardCommand.RaiseCanExecuteChanged();
                ShowHistoryCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The busy indicator shows only while a user step is current; busy periods over machine
        /// steps are shown by the machine-step service.
        /// </summary>
        public bool IsBusyIndicatorVisible => IsBusy && CurrentStepOrNull is UserStepViewModel;

        /// <summary>
        /// PauseWorkFlow reads this: an ongoing job is paused rather than cancelled.
        /// </summary>
        public bool IsKeeper => JobBus.Job.IsOngoing;

        public IMvxCommand MoveForwardCommand { get; private set; }
        public IMvxCommand ActivateItemCommand { get; private set; }
        public IMvxCommand ItemLongClickCommand { get; private set; }
        public IMvxCommand MoveOneStepBackCommand { get; private set; }

        public IMvxCommand CancelCommand { get; private set; }

        public IMvxCommand BackCommand { get; private set; }
        public bool HasExpandedPinned
        {
            get => hasExpandedPinned;
            set
            {
                hasExpandedPinned = value;
                RaisePropertyChanged("HasExpandedPinned");
            }
        }

        public string Title => JobBus.Job.Title;

        public string ThemeColor { get; private set; }

        /// <summary>
        /// willStop is computed on the calling thread before the work is marshaled. For a user,
        /// join or pinned step, EnteredStepEvent fires first. A checkpoint shows a toast. The
        /// factory may return null, in which case nothing is appended.
        /// </summary>
        public void OnEnteredStep(WorkflowStepInstance stepInstance)
        {
            bool willStop = stepInstance.IsUser() || stepInstance.IsJoin() || stepInstance.IsPinned();
            InvokeOnMainThread(
                               () =>
                               {
                                   if (willStop) EnteredStepEvent?.Invoke(this, EventArgs.Empty);

                                   if (stepInstance.IsCheckpoint())
                                   {
                                       var checkpointStep = stepInstance.AsCheckpoint();
                                       Mvx.Resolve<IDialogService>().ShowToastWithSound("yes", checkpointStep.Title, checkpointStep.Text, "success");
                                   }

                                   var nextVm = StepViewModelFactory.CreateStepViewModelOrNull(stepInstance, this, false);
                                   // Machine steps are marked Running, and the machine-step panel
                                   // is shown and given the step.
                                   if (nextVm is MachineStepViewModel machineStep)
                                   {
                                       machineStep.Status = StepStatus.Running;
                                       machineStep.StatusText = MainExecutionWrapperViewModel.Translations.Working;
                                       machineStepService.ShowMachineStep();
                                       machineStepService.AddMachinStep(machineStep);
                                   }
                                   // Reaching a user step ends the busy period and hides the
                                   // machine-step panel.
                                   if (nextVm is UserStepViewModel uStep)
                                   {
                                       IsBusy = false;
                                       machineStepService.HideMachineStep();
                                       uStep.SubScribeForControlCompleted();
                                   }

                                   // Re-entering a pinned step replaces its earlier entry: if step
                                   // S is already pinned, that entry is removed before the new one
                                   // is focused and added. Single throws if S appears more than
                                   // once.
                                   if (nextVm is PinnedUserStepViewModel pinned)
                                   {
                                       if (MainExecutionWrapperViewModel.PinnedSteps.Any(pin => pin.Model.Step.Identity == stepInstance.Step.Identity))
                                           MainExecutionWrapperViewModel.PinnedSteps.Remove(MainExecutionWrapperViewModel.PinnedSteps.Single(pin => pin.Model.Step.Identity == stepInstance.Step.Identity));

                                       MainExecutionWrapperViewModel.FocusedPinnedStep = nextVm as PinnedUserStepViewModel;

                                       MainExecutionWrapperViewModel.PinnedSteps.Add(nextVm as PinnedUserStepViewModel);
                                   }

                                   // A join step is appended to Steps only when the job is on
                                   // hold; otherwise the method returns before the step is added
                                   // and before history is refreshed.
                                   if (nextVm is JoinStepViewModel joinStep)
                                   {
                                       IsBusy = false;
                                       machineStepService.HideMachineStep();
                                       if (!JobBus.Job.IsOnHold)
                                           return;
                                   }

                                   if (nextVm != null)
                                       Steps.Add(new WithCommand<StepViewModelBase>(nextVm, new WrappingCommand(ActivateItemCommand, nextVm)));

                                   ShowHistoryCommand.RaiseCanExecuteChanged();
                                   RaisePropertyChanged(() => IsHistoryButtonEnabled);
                               });
        }

        /// <summary>
        /// Skipped when Steps is empty. For a machine step, the matching view model is found by
        /// model identity and marked Completed. SingleOrDefault throws if two listed steps share
        /// that identity.
        /// </summary>
        public void OnExitedStep(WorkflowStepInstance stepInstance)
        {
            InvokeOnMainThread(() =>
            {
                if (Steps.Any())
                {
                    // The current step is still the exiting user step here, so it stops listening
                    // for control completion.
                    if (stepInstance.IsUser())
                    {
                        (CurrentStepOrNull as UserStepViewModel)?.UnSubscribeForControlCompleted();
                    }

                    if (stepInstance.IsMachine())
                    {
                        var machineStep = stepInstance.AsMachine();
                        var currMachineStep = Steps.SingleOrDefault(step => step.Item.Model.Identity == machineStep.Identity);
                        if (currMachineStep?.Item is MachineStepViewModel stepViewModel)
                        {
                            stepViewModel.Status = StepStatus.Completed;
                            stepViewModel.StatusText = MainExecutionWrapperViewModel.Translations.Done;
                            machineStepService.UpdateMachineStatus(stepViewModel);
                        }
                    }
                    
                }
                RaisePropertyChanged(() => IsHistoryButtonEnabled);
            });
        }

        internal void ScrollToNextControl(UserStepViewModel userStepViewModel, ControlViewModelBase nextControl)
        {
            OnInputCompletedEvent?.Invoke(this, new InputCompletetedEvent(nextControl, userStepViewModel));
        }

        /// <summary>
        /// Drops the view models whose model identity is among the backtracked instances. The step
        /// that is then last, if it is a user step, loses its souvenir and listens for control
        /// completion again.
        /// </summary>
        public void OnBacktrack(IEnumerable<WorkflowStepInstance> stepInstances)
        {
            InvokeOnMainThread(() =>
            {
                machineStepService.HideMachineStep();
                var removedStepInstanceIdentities = stepInstances.Select(s => s.Identity);
                var removedStepViewModels = Steps
                    .Where(s => removedStepInstanceIdentities.Contains(s.Item.Model.Identity))
                    .ToList();
                Steps.RemoveRange(removedStepViewModels);
                if (CurrentStepOrNull is UserStepViewModel userStep)
                {
                    userStep.SouvenirOrNull = null;
                    userStep.SubScribeForControlCompleted();
                }

                RaiseCommandsExecuteCanChange();
                RaisePropertyChanged(() => CurrentStepOrNull);
                RaisePropertyChanged(() => IsHistoryButtonEnabled);
            });
        }

        /// <summary>
        /// On the main thread it unsubscribes the current user step, removes this execution's
        /// pinned steps and hides the machine panel. Cancel then closes the view and notifies
        /// listeners. A non-empty nextWorkflowOrEmpty publishes a message to start that workflow.
        /// </summary>
        public void OnFinished(RecordTrinket resultOrNull, Guid nextWorkflowOrEmpty)
        {
            InvokeOnMainThread(() =>
            {
                if (CurrentStepOrNull is UserStepViewModel userStep)
                {
                    userStep.UnSubscribeForControlCompleted();
                }
                DeletePinnedStepsForExecution();


                machineStepService.HideMachineStep();
                Cancel();

                if (nextWorkflowOrEmpty != Guid.Empty)
                {
                    Mvx.Resolve<IMvxMessenger>().Publish(new StartOrContinueWorkflowMessage(this, nextWorkflowOrEmpty));
                }
            });
            // Runs directly on the calling thread, outside the marshaled block above.
            mainExecutionWrapperViewModel.OnExecutionFinished();
        }

        /// <summary>
        /// Removes from the wrapper only the pinned view models that are both in this execution's
        /// Steps and in the wrapper's list; pinned steps of other executions stay.
        /// </summary>
        public void DeletePinnedStepsForExecution()
        {
            var stepViewModelsToRemove = Steps.Where(step => step.Item is PinnedUserStepViewModel)
                .Select(step => step.Item).Cast<PinnedUserStepViewModel>().Where(s => MainExecutionWrapperViewModel.PinnedSteps.Contains(s));
            MainExecutionWrapperViewModel.PinnedSteps.RemoveRange(stepViewModelsToRemove, false);
            RaisePropertyChanged(() => IsHistoryButtonEnabled);
        }

        /// <summary>
        /// The job went to the server for another user: the execution closes as a finished one does.
        /// </summary>
        public void OnHandover()
        {
            // Guid.Empty means no follow-up workflow message is published.
            OnFinished(null, Guid.Empty);
        }

        /// <summary>
        /// Clears the navigation history, then opens HomeViewModel with the execution id and theme
        /// color in its bundle.
        /// </summary>
        public void StartExecutionFromNotification(string executionId, string themeColor)
        {
			var bundle = new Dictionary<string, string>
			{
				{ "EXECUTION_IDENTITY", executionId },
                { "THEME_COLOR", themeColor},
                { "TAKE_JOB", string.Empty}
			};


            ChangePresentation(new ClearHistoryPresentationHint());
            ShowViewModel<HomeViewModel>(new MvxBundle(bundle));
        }

        /// <summary>
        /// The last element is the current step: for Steps [machine A, user B] this returns B, and
        /// for an empty list null.
        /// </summary>
        public StepViewModelBase CurrentStepOrNull
        {
            get
            {
                if (!Steps.Any())
                    return null;
                return Steps[Steps.Count - 1].Item;
            }
        }

        /// <summary>
        /// Every trail entry except the last is built as historical. Last throws if the trail is
        /// empty. Pinned view models are grouped by step identity and only the last per identity is
        /// kept. For example, for pinned P1 and P2 of step S followed by user U, only P2 goes to
        /// the wrapper. Steps.Reset replaces the list in one go.
        /// </summary>
        private void AddExistingStepViewModels()
        {
            var steps = JobBus.Job.Trail.ToArray();
            var last = steps.Last();
            var stepsVm = JobBus.Job.Trail
                .Select(s => StepViewModelFactory.CreateStepViewModelOrNull(s, this, isHistorical: s != last))
                .Where(v => v != null).ToList();

            var itemVms = stepsVm.Select(vm => new WithCommand<StepViewModelBase>(vm, new WrappingCommand(ActivateItemCommand, vm)));

            var pinnedModels = stepsVm.Where(vm => vm is PinnedUserStepViewModel).Cast<PinnedUserStepViewModel>().GroupBy(vm => vm.Model.Step.Identity).Select(group => group.Last()).ToList();
            
            Steps.Reset( itemVms );
            if (pinnedModels.Any())
            {
                MainExecutionWrapperViewModel.PinnedSteps.AddRange(pinnedModels);
                // Restored pinned steps open the pinned area at half-screen size.
                MainExecutionWrapperViewModel.ContextualViewModel.CurrentPinnedSize = PinnedSize.HalfScreen;
            }
            RaiseCommandsExecuteCanChange();
        }

        /// <summary>
        /// Only the current step is editable, and only while no move is in progress.
        /// </summary>
        internal bool IsUserStepViewModelEnabled(UserStepViewModel userStepViewModel)
        {
            return !IsBusy && userStepViewModel == CurrentStepOrNull;
        }

        /// <summary>
        /// The three history commands get no can-execute check, so MvxCommand treats them as
        /// executable at all times.
        /// </summary>
        private void InitializeCommands()
        {
            MoveForwardCommand = new AsyncCommand(() => MoveForward(), () => CanMoveForward);
            ActivateItemCommand = new MvxCommand<object>(vm => ActivateItem(vm), vm => CanActivateItem(vm));
            ItemLongClickCommand = new MvxCommand<object>(vm => ItemLongClick(vm), vm => CanLongClickItem(vm));
            CancelCommand = new MvxCommand(Cancel, CanCancel);
            SubworkflowPausCommand = new AsyncCommand(PauseSubworkflow, CanPauseSubworkflow);
            BackCommand = new AsyncCommand(Back, CanBack);
            ShowHistoryCommand = new MvxCommand(ShowHistory);
            HideHistoryCommand = new MvxCommand(HideHistory);
            ToggleHistoryCommand = new MvxCommand(ToggleHistory);
        }

        private async Task PauseSubworkflow()
        {
            await PauseWorkFlow();
        }

        /// <summary>
        /// More than one ExecutionViewModel on the wrapper's stack means this execution sits above
        /// another one.
        /// </summary>
        private bool CanPauseSubworkflow()
        {
            
            return MainExecutionWrapperViewModel.ViewModelStack.OfType<ExecutionViewModel>().Count() > 1;
        }

        public IMvxCommand SubworkflowPausCommand { get; set; }

        private void ShowHistory()
        {
            isShowingHistory = true;
            RaisePropertyChanged(() => IsShowingHistory);
            RaisePropertyChanged(() => HistoryButtonText);
            HistoryShown?.Invoke(this, EventArgs.Empty);
        }

        public void HideHistory()
        {
            isShowingHistory = false;
            RaisePropertyChanged(() => IsShowingHistory);
            RaisePropertyChanged(() => HistoryButtonText);
            HistoryHidden?.Invoke(this, EventArgs.Empty);
        }

        private void ToggleHistory()
        {
            if (isShowingHistory)
                HideHistory();
            else
                ShowHistory();
        }

        public event EventHandler HistoryShown;
        public event EventHandler HistoryHidden;

        private bool CanMoveForward => !IsBusy && JobBus.Job.CanMoveForward;
        public bool IsLandScape { get; set; }

        /// <summary>
        /// Sub-workflows cannot be cancelled, whatever the job allows.
        /// </summary>
        private bool CanCancel()
        {
            return JobBus.Job.CanCancel && !IsSubWorkflow;
        }

        private bool CanBack()
        {
            return true;
        }

        /// <summary>
        /// Order matters: the wrapper and UserStepCompletedEvent hear of the exit first. The job
        /// then moves forward with this object as listener, so OnEnteredStep and OnExitedStep can
        /// fire during the move. IsBusy is set inside the JobBus.Try lambda and cleared after the
        /// await, and isCancelled, set by Cancel, suppresses the state save.
        /// </summary>
        private async Task MoveForward()
        {
            MainExecutionWrapperViewModel.OnExitStep();
            if (CurrentStepOrNull is UserStepViewModel)
            {
                UserStepCompletedEvent?.Invoke(this, EventArgs.Empty);
            }
            await JobBus.Try(job => { IsBusy = true; job.MoveForward(this); if (!isCancelled) { job.SaveState(); } });
            IsBusy = false;
            RaiseCommandsExecuteCanChange();

            MainExecutionWrapperViewModel.OnEnteredUserStep();
            ShowHistoryCommand.RaiseCanExecuteChanged();
            ToggleHistoryCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => IsHistoryButtonEnabled);
        }

        /// <summary>
        /// Only calendar items that allow deletion accept a long click.
        /// </summary>
        private bool CanLongClickItem(object vm)
        {
            if (vm is CalendarItemViewModel item && item.AllowDelete)
                return true;
            return false;
        }

        /// <summary>
        /// Asks for confirmation and deletes the row only when the user answers yes; other view
        /// model types return at once.
        /// </summary>
        private async void ItemLongClick(object vm)
        {
            if (!(vm is CalendarItemViewModel itemToDelete)) return;
            var translations = MainExecutionWrapperViewModel.Translations;
            var deleteItem = await Mvx.Resolve<IDialogService>().ShowDialog(string.Empty, translations.DoYouWantToDelete, translations.Yes, translations.No);
            if (deleteItem)
            {
                itemToDelete.DeleteRowCommand.Execute();
            }
        }

        /// <summary>
        /// Decides by runtime type. Checklist items need IsEnabled, list rows and file-add cells
        /// defer to their own command's CanExecute, and types not listed return false.
        /// </summary>
        private bool CanActivateItem(object viewModel)
        {
            if (viewModel is UserStepViewModel)
                return JobBus.Job.CanMoveBackTo(((UserStepViewModel)viewModel).Model);
            if (viewModel is SubTaskListItemViewModel)
                return true;
            if (viewModel is UserStepSouvenirViewModel)
                return ((UserStepSouvenirViewModel)viewModel).CanMoveBackTo;
            if( viewModel is CheckListItemViewModel item && item.IsEnabled )
                return true;
            if (viewModel is GridHorizontalCellViewModel)
                return true;
            if(viewModel is ListPresentationRowViewModel row)
                return row.RowSelectedCommand.CanExecute();
            if (viewModel is FileReferenceViewModel)
                return true;
            if(viewModel is FileReferenceCommandViewModel addFileCell && addFileCell.ItemClickCommand.CanExecute())
                return true;
            if (viewModel is CalendarItemViewModel)
                return true;
            if(viewModel is MenuSelectionViewModel)
                return true;

            return false;
        }

        /// <summary>
        /// Each Activate helper returns true when it handled the item, and the first true ends the
        /// chain. The history command is re-queried only when none of them matched, and
        /// ActivateChecklist is the fallback.
        /// </summary>
        private void ActivateItem(object viewModel)
        {
            if (isClicked == true)
                return;

            isClicked = true;
            WaitingHelper.DoWithDelay(1000, () => isClicked = false);

            RaisePropertyChanged(() => IsHistoryButtonEnabled);

            // A tapped earlier user step moves back to it, as its souvenir does.
            if (ActivateSouvenirStep((viewModel as UserStepViewModel)?.SouvenirOrNull ?? viewModel))
                return;
            if (ActivateGridRow(viewModel))
                return;
            if (ActivateListPresentationRow(viewModel))
                return;
            if (ActivateFileGalleryItem(viewModel))
                return;
            if (ActivateFileGalleryAdd(viewModel))
                return;

            if (ActivateCalendarItem(viewModel))
                return;
            if (ActivateMenuSelection(viewModel))
                return;

            ShowHistoryCommand.RaiseCanExecuteChanged();

            // Its result is ignored, so an item matching nothing is passed here as a possible
            // checklist or subtask item.
            ActivateChecklist(viewModel);
        }

        /// <summary>
        /// Sets IsShowingSelectionDialog on the selection view model instead of running a command.
        /// </summary>
        private bool ActivateMenuSelection(object viewModel)
        {
            if (viewModel is MenuSelectionViewModel activateSelectionDialog)
            {
                activateSelectionDialog.IsShowingSelectionDialog = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false when the add command refuses, so the item falls through to the later
        /// handlers.
        /// </summary>
        private bool ActivateFileGalleryAdd(object viewModel)
        {
            if (viewModel is FileReferenceCommandViewModel activateFile)
            {
                if (activateFile.ItemClickCommand.CanExecute())
                {
                    activateFile.ItemClickCommand.Execute();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike the add cell, the item's command receives the item itself as parameter.
        /// </summary>
        private bool ActivateFileGalleryItem(object viewModel)
        {
            if (viewModel is FileReferenceViewModel activateFile)
            {
                if (activateFile.ItemClickCommand.CanExecute())
                {
                    activateFile.ItemClickCommand.Execute(activateFile);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A row whose command refuses is not consumed and falls through to the next handler.
        /// </summary>
        private bool ActivateListPresentationRow(object viewModel)
        {
            if(viewModel is ListPresentationRowViewModel row && row.RowSelectedCommand.CanExecute())
            {
                row.RowSelectedCommand.Execute();
                return true;
            }

            return false;
        }

        /// <summary>
        /// A souvenir click is always consumed, but the job moves back only when it allows it. Then
        /// the join timer stops, the parent step's controls are created if needed and the job
        /// returns the removed instances. Removed user steps stop listening, and pinned steps with
        /// those identities are dropped. The parent step drops its souvenir and listens again, and
        /// history is hidden.
        /// </summary>
        private bool ActivateSouvenirStep(object viewModel)
        {
            if (viewModel is UserStepSouvenirViewModel souvenir)
            {
                if (JobBus.Job.CanMoveBackTo(souvenir.Parent.Model))
                {
                    StopJoinStepTimer();
                    souvenir.Parent.CreateControlsIfNeeded();
                    var removedStepInstanceIdentities = JobBus.Job.MoveBack(souvenir.Parent.Model).Select(s => s.Identity);
                    // ToList takes a snapshot before Steps is modified, since removing from a
                    // collection while lazily enumerating it throws.
                    var removedStepViewModels = Steps
                        .Where(s => removedStepInstanceIdentities.Contains(s.Item.Model.Identity))
                        .ToList();

                    removedStepViewModels.Select(step => step.Item)
                        .OfType<UserStepViewModel>()
                        .ForEach(userStep => userStep.UnSubscribeForControlCompleted());

                    // Snapshot taken before PinnedSteps is changed, for the same reason.
                    var removedPinnedSteps = this.MainExecutionWrapperViewModel.PinnedSteps.Where(s => removedStepInstanceIdentities.Contains(s.Model.Identity)).ToList();


                    souvenir.Parent.SouvenirOrNull = null;
                    souvenir.Parent.SubScribeForControlCompleted();
                    Steps.RemoveRange(removedStepViewModels);
                    MainExecutionWrapperViewModel.PinnedSteps.RemoveRange(removedPinnedSteps,false);
                    MainExecutionWrapperViewModel.FocusedPinnedStep = null;
                    MainExecutionWrapperViewModel.HideHistory();
                    RaisePropertyChanged(() => IsHistoryButtonEnabled);
                }
                RaiseCommandsExecuteCanChange();
                MainExecutionWrapperViewModel.OnEnteredUserStep();
                return true;
            }
            return false;
        }

        private bool ActivateGridRow(object viewModel)
        {
            if (viewModel is GridHorizontalCellViewModel gridCell)
            {
                gridCell.EditRow();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any calendar item opens its detail; no can-execute check is made here.
        /// </summary>
        private bool ActivateCalendarItem(object viewModel)
        {
            if (viewModel is CalendarItemViewModel item)
            {
                item.ShowDetailCommand.Execute();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true whenever a user step is current, even if the subtask command refused. A
        /// checklist item starts or reverts its subtask through the step's
        /// CheckListSubTaskWrapperViewModel control. Other items go to the step's
        /// SubTaskListViewModel if its command accepts them.
        /// </summary>
        private bool ActivateChecklist(object viewModel)
        {
            var userStep = CurrentStepOrNull as UserStepViewModel;
            if( userStep != null )
            {
                if ( viewModel is CheckListItemViewModel item )
                {
                    var subTaskViewModel = (CheckListSubTaskWrapperViewModel)userStep.Controls.FirstOrDefault(c => c is CheckListSubTaskWrapperViewModel);
                    subTaskViewModel.SubTaskViewModel.StartNewOrRevertCreatedSubtaskCommand.Execute(item);
                    // Weak subscription, so the field holding the token is what keeps it alive; a
                    // later click overwrites the token of an earlier one.
                    subTaskFinishedToken = Mvx.Resolve<IMvxMessenger>().Subscribe<SubTaskFinishedMessage>(RefreshSubTaskItem, MvxReference.Weak);

                } else
                {
                    var subTaskListViewModel = userStep.Controls.FirstOrDefault(c => c is SubTaskListViewModel) as SubTaskListViewModel;
                    if (subTaskListViewModel.SelectSubTaskCommand.CanExecute(viewModel))
                        subTaskListViewModel.SelectSubTaskCommand.Execute(viewModel);
                }
                return true;
            }
            return false;
        }


        /// <summary>
        /// Reset forces bound lists to redraw with the updated subtask state. The subscription is
        /// dropped only when the finished item matches owningChecklistItemId.
        /// </summary>
        private void RefreshSubTaskItem(SubTaskFinishedMessage message)
        {
            Steps.NotifyReset();

            if (message.ChecklistItemId == owningChecklistItemId)
            {
                Mvx.Resolve<IMvxMessenger>().Unsubscribe<SubTaskFinishedMessage>(subTaskFinishedToken);
            }
            RaisePropertyChanged(() => IsHistoryButtonEnabled);
        }

        /// <summary>
        /// Reference comparison: the cell belongs here if its control's container is one of this
        /// execution's step view models.
        /// </summary>
        private bool IsMyCell(IExecutionCell cell)
        {
            return Steps.Any(c => c.Item == cell.ControlViewModel.Container);
        }

        /// <summary>
        /// Subcell changes from cells of other executions are ignored.
        /// </summary>
        private void ControlSubcellChanged(ControlSubcellChangedMessage message)
        {
            if (IsMyCell(message.SenderCell))
            {
                Steps.NotifyReset();
            }
        }

        /// <summary>
        /// Stops the join timer, cancels the job and sets isCancelled, then persists the runtime
        /// session before closing. A sub-workflow reports SubTaskFinished, carrying the checklist
        /// item id when it has one; a top-level job clears the subtask proxy and refreshes the
        /// inbox.
        /// </summary>
        private void Cancel()
        {
            StopJoinStepTimer();

            JobBus.Job.Cancel();

            isCancelled = true;

            App.Instance.SaveState(App.Instance.State.RuntimeSession);
            this.Close(this);
            if (IsSubWorkflow)
            {
                if (owningChecklistItemId != Guid.Empty)
                    Mvx.Resolve<IMvxMessenger>().Publish(new SubTaskFinishedMessage(this, owningChecklistItemId));
                else
                    Mvx.Resolve<IMvxMessenger>().Publish(new SubTaskFinishedMessage(this));
            }
            else
            {
                App.Instance.SubTaskProxy.Clear();
                Mvx.Resolve<IMvxMessenger>().Publish(new InboxRefreshMessage(this));
            }
        }

        /// <summary>
        /// Returns false only when the user declines to remove a non-checklist subtask. A
        /// cancellable job that is not ongoing is cancelled instead of paused; CanCancel excludes
        /// sub-workflows, so this applies to top-level jobs. For example, CanCancel true and
        /// IsOngoing false cancels and returns true. A sub-workflow removes its subtask, pauses and
        /// publishes SubTaskFinished.
        /// </summary>
        private async Task<bool> PauseWorkFlow()
        {
            if (CanCancel() && !IsKeeper)
            {
                JobBus.Job.Cancel();
                return true;
            }
            if (IsSubWorkflow)
            {
                if (!isCheckListSubtask)
                {
                    var translations = App.Instance.State.Session.Translations;
                    var isRemove = await Mvx.Resolve<IDialogService>().ShowDialog(string.Empty,
                                                                    translations.RemoveSubtaskItem,
                                                                    translations.Remove,
                                                                    translations.Cancel);
                    if (!isRemove)
                        return false;
                    MainExecutionWrapperViewModel.RemoveSubTask();
                }
                else
                {
                    MainExecutionWrapperViewModel.RemoveSubTask();
                }

                JobBus.Job.Pause();

                Mvx.Resolve<IMvxMessenger>().Publish(new SubTaskFinishedMessage(this));
            }
            else
            {
                JobBus.Job.Pause();
            }

            return true;
        }

        /// <summary>
        /// Stops if PauseWorkFlow returns false. Otherwise it removes pinned steps and closes
        /// unless the top view is already Home. The inbox is refreshed only for a top-level job.
        /// </summary>
        private async Task Back()
        {
            StopJoinStepTimer();

            var backComplete = await PauseWorkFlow();
            if (!backComplete)
                return;

            DeletePinnedStepsForExecution();

            if (!(topActivityViewConverter.GetTopActivityView().ViewModel is HomeViewModel))
                Close(this);

            if (!IsSubWorkflow)
                Mvx.Resolve<IMvxMessenger>().Publish(new InboxRefreshMessage(this));
        }

        /// <summary>
        /// CanCancelExecutionChanged lets views that do not bind commands update their cancel
        /// control.
        /// </summary>
        private void RaiseCommandsExecuteCanChange()
        {
            ActivateItemCommand.RaiseCanExecuteChanged();
            MoveForwardCommand.RaiseCanExecuteChanged();
            CancelCommand.RaiseCanExecuteChanged();
            CanCancelExecutionChanged?.Invoke(this, EventArgs.Empty);
        }

        
        /// <summary>
        /// The hold check runs off the UI thread. When it returns false and the forward command can
        /// run, a toast is shown, the latest join step's timer is stopped and the step removed, and
        /// the job moves forward.
        /// </summary>
        public async Task RefreshHoldStatus()
        {
            var refreshed = await Task.Run(() => JobBus.Job.RefreshHoldStatus());

            if (!refreshed && MoveForwardCommand.CanExecute())
            {
                InvokeOnMainThread(() => Mvx.Resolve<IDialogService>().ShowToastWithSound("yes", MainExecutionWrapperViewModel.Translations.PendingTasksCompleted,  string.Empty, "success"));
                var wrappedJoinViewModel = Steps.LastOrDefault(s => s.Item is JoinStepViewModel);
                if(wrappedJoinViewModel != null) {
                    ((JoinStepViewModel) wrappedJoinViewModel.Item).StopTimer();
                    Steps.Remove( wrappedJoinViewModel);
                }
                MoveForwardCommand.Execute();
            }
        }

        /// <summary>
        /// Only the most recently added join step has its timer stopped.
        /// </summary>
        private void StopJoinStepTimer()
        {
            var lastJoinStepVm = Steps.LastOrDefault(s => s.Item is JoinStepViewModel);
            if (lastJoinStepVm != null)
            {
                ((JoinStepViewModel)lastJoinStepVm.Item).StopTimer();
            }
        }

        /// <summary>
        /// Scans are ignored unless a user step is current.
        /// </summary>
        public void OnBarcodeScanned(string scannedBarcode)
        {
            (CurrentStepOrNull as UserStepViewModel)?.OnBarcodeScanned(scannedBarcode);
        }

        public event EventHandler<ScanFocusChangedEventArgs> ScanFocusChanged;
        /// <summary>
        /// Raises ScanFocusChanged with the same arguments as OnInputFieldFocusChanged; listeners
        /// cannot tell the two calls apart.
        /// </summary>
        public void OnScanFocusChanged(ControlViewModelBase controlViewModel)
        {
            ScanFocusChanged?.Invoke(this, new ScanFocusChangedEventArgs
            {
                FocusedControlViewModel = controlViewModel
            });
        }

        public void OnInputFieldFocusChanged(ControlViewModelBase controlViewModel)
        {
            ScanFocusChanged?.Invoke(this, new ScanFocusChangedEventArgs
            {
                FocusedControlViewModel = controlViewModel
            });
        }

        public event EventHandler<UserStepControlsChangedEventArgs> UserStepControlsChanged;

        public void OnUserStepControlsChanged(ControlViewModelBase changed, int subCellsBeforeUpdate)
        {
            UserStepControlsChanged?.Invoke(this, new UserStepControlsChangedEventArgs(changed, subCellsBeforeUpdate));
        }

        /// <summary>
        /// The workflow identity is stored under PausedWorkflowId in shared preferences before the
        /// job is paused.
        /// </summary>
        public void WaitForExternalApplicationInput()
        {
            Mvx.Resolve<ISharedPreferencesService>().PutSharedString("PausedWorkflowId", JobBus.Job.WorkflowIdentity.ToString());
            JobBus.Job.Pause();
        }
    }
}
