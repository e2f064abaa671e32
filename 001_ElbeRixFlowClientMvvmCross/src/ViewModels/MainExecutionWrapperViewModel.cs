/*
 * Keeps a stack of workflow execution and item-creation subtask view models with the newest on
 * top, and routes cancel and back commands to the topmost execution. When it is created it
 * subscribes to start-or-continue workflow messages. Each message is handed either to an
 * external-app control on the current user step or, when only one view model is stacked, backs out
 * of the current execution and is stored on App. The wrapper's cancel state follows only the
 * topmost execution, because its handlers move from execution to execution on push and pop. On
 * state save the stack is written as JSON, and ReloadFromBundle rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Framework.Json;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
  // Container for all executions, that manages adding/removal from view model stack etc
  public class MainExecutionWrapperViewModel : LoggedInViewModelBase
  {
    public MainExecutionWrapperViewModel()
    {
      // The token is kept so RemoveExecution, CancelCurrentExecution and OnExecutionFinished can
      // unsubscribe once no execution should receive workflow messages.
      startWorkflowToken = Mvx.Resolve<IMvxMessenger>().Subscribe<StartOrContinueWorkflowMessage>(async message => await OnStartWorkflowMessage(message));

      ViewModelStack = new Stack<MvxViewModel>();
      PinnedSteps = new ResettableCollection<PinnedUserStepViewModel>();
      ContextualViewModel = new ContextualViewModel(PinnedSteps);

      InitializeCommands();
    }

    private async Task OnStartWorkflowMessage(StartOrContinueWorkflowMessage message)
    {
      // An external-app continuation is tried first; when a matching control takes it, nothing
      // else happens.
      if (message.ContinueFromExternalAppMessageOrNull != null && ContinueFromExternalApp(message)) return;

      // Backing out is allowed only with exactly one stacked view model, so an open subtask leads
      // to the dialog instead.
      if (CanBackCurrentExecution())
      {
        BackCurrentExecution();
        App.StartWorkflowLinkOrNull = message;
      }
      else
        await Mvx.Resolve<IDialogService>().ShowDialog("Can't quit current execution", "Please finish and try again", Translations.OK);
    }

    private bool ContinueFromExternalApp(StartOrContinueWorkflowMessage message)
    {
      // The cast gives null when the current step is not a user step, and the method then returns
      // false so the message takes the back-out path.
      var currentUserStep = LastExecutionOrNull().CurrentStepOrNull as UserStepViewModel;
      if (currentUserStep == null) return false;

      // A control whose template identity matches the message's ID but is not an external-app
      // launcher also ends up as null here.
      var externalAppControl = currentUserStep.Controls.FirstOrDefault(c => c.ControlViewModel.Model.Template.Identity == message.ContinueFromExternalAppMessageOrNull.ControlToUpdateID) as ExternalAppLauncherViewModel;

      if (externalAppControl == null)
        return false;

      externalAppControl.SetCallBackResponse(message.ContinueFromExternalAppMessageOrNull.Success, message.WorkFlowParameters);
      return true;
    }  

    /// <summary>
    /// A Stack enumerates from top to bottom, and LastExecutionOrNull relies on that order.
    /// </summary>
    public Stack<MvxViewModel> ViewModelStack { get; private set; }

    #region back buttons
    public event EventHandler OnEnteredStep;
    public event EventHandler OnExitedStep;
    public event EventHandler OnRemoveSubtask;
    public event EventHandler OnHistoryHidden;
    #endregion
    public string ThemeColor { get; set; }

    public ResettableCollection<PinnedUserStepViewModel> PinnedSteps { get; private set; }

    private PinnedUserStepViewModel focusedPinnedStep;
    public PinnedUserStepViewModel FocusedPinnedStep
    {
      get { return focusedPinnedStep; }
      set
      {
        focusedPinnedStep = value;
        RaisePropertyChanged(() => FocusedPinnedStep);
      }
    }

    private PinnedUserStepViewModel expandedPinnedStep;

    public PinnedUserStepViewModel ExpandedPinnedStep
    {
      get { return expandedPinnedStep; }
      set
      {
        // Clearing the old step before marking the new one keeps at most one pinned step expanded;
        // setting B while A is expanded gives A false and B true.
        if (expandedPinnedStep != null)
          expandedPinnedStep.IsExpanded = false;

        expandedPinnedStep = value;

        if (expandedPinnedStep != null)
          expandedPinnedStep.IsExpanded = true;

        RaisePropertyChanged(() => ExpandedPinnedStep);
      }
    }

    public IMvxCommand TogglePinnedStepCommand { get; private set; }
    public IMvxCommand CollapsePinnedStepCommand { get; private set; }

    public IMvxCommand CancelCurrentExecutionCommand { get; private set; }
    public IMvxCommand BackCurrentExecutionCommand { get; private set; }

    private void InitializeCommands()
    {
      // pinned
      TogglePinnedStepCommand = new MvxCommand<PinnedUserStepViewModel>(TogglePinnedStep);
      CollapsePinnedStepCommand = new MvxCommand(CollapsePinnedStep);

      // main
      CancelCurrentExecutionCommand = new MvxCommand(CancelCurrentExecution, CanCancelCurrentExecution);
      BackCurrentExecutionCommand = new MvxCommand(BackCurrentExecution, CanBackCurrentExecution);
    }    

    public ExecutionViewModel AddExecutionOrNull(Cirrious.MvvmCross.ViewModels.IMvxBundle parameters)
    {
      // The execution gets a back-reference to this wrapper, is initialized from the bundle,
      // pushed as the new top, and always returned.
      var executionViewModel = new ExecutionViewModel { MainExecutionWrapperViewModel = this };
      executionViewModel.Init(parameters);
      AddExecution(executionViewModel);
      return executionViewModel;
    }

    public ContextualViewModel ContextualViewModel { get; private set; }

    /// <summary>
    /// English literals are used when no session exists to supply translations.
    /// </summary>
    public string QuitText { get { return this.HaveSession ? Translations.Quit : "Quit"; } }
    public string HistoryText { get { return this.HaveSession ? Translations.History : "History"; } }
    public string DoneText { get { return this.HaveSession ? Translations.Done : "Done"; } }

    public bool IsReloadingFromBundle { get; set; }

    #region commands

    public void TogglePinnedStep(PinnedUserStepViewModel vm)
    {
      // Toggling the expanded step collapses it, and toggling any other step moves the expansion
      // to that step.
      if (vm == ExpandedPinnedStep)
        ExpandedPinnedStep = null;
      else
        ExpandedPinnedStep = vm;
    }

    private void CollapsePinnedStep()
    {
      ExpandedPinnedStep = null;
    }
    #endregion

    #region mvx state restoring
    protected override void InitFromBundle(Cirrious.MvvmCross.ViewModels.IMvxBundle parameters)
    {
      // This execution becomes the bottom of the stack, and anything restored by ReloadFromBundle
      // is pushed on top of it.
      var executionViewModel = new ExecutionViewModel { MainExecutionWrapperViewModel = this };
      executionViewModel.Init(parameters);
      AddExecution(executionViewModel);

      // call base last, since this might call ReloadFromBundle depending if this is reopened from state
      base.InitFromBundle(parameters);
    }

    protected override void ReloadFromBundle(IMvxBundle state)
    {
      // The flag is set before the base reload so that code running during restore can see that
      // state is being reloaded.
      IsReloadingFromBundle = true;
      base.ReloadFromBundle(state);

      /*
       * For each execution viewmodel that we push we save the state in JSON string which we deserialize and use to reset our ViewModelStack automatically
       * NOTE: Android controller can close down so that the ViewModelStack reset during Create when InitFromBundle is the one making us 'lose'
       *       this when ReloadFromBundle is called since the stack would then be empty. Hence we either have to check Count or we could move this to 
       *       either the start of InitFromBundle or End of ReloadFromBundle or earlier in the call tree. For now we make sure InitFromBundle are placed last.
       */
      var serializer = new JsonDotNetSerializer();
      // The key must match the one written by SaveStateToBundle, and entries come back
      // bottom-to-top in the order they were saved.
      var reader = new StringReader(state.Data["EXECUTION_STACK_INFOS"]);
      var infos = serializer.Deserialize<List<ExecutionStackInfoItem>>(reader);

      foreach (var info in infos)
      {
        // use protected base ctor revival mechanism otherwise we don't send Init to further child executions
        if (info.SubtaskId == Guid.Empty)
        {
          var baseExecutionViewModel = new ExecutionViewModel { MainExecutionWrapperViewModel = this };
          var bundle = new MvxBundle();
          bundle.Data.Add("job_id", info.JobId.ToString());
          bundle.Data.Add("SUBWORKFLOW", string.Empty);
          bundle.Data.Add("THEME_COLOR", info.ThemeColor);

          baseExecutionViewModel.Init(bundle);
          AddExecution(baseExecutionViewModel);
        }
        else
        {
          var bundle = new MvxBundle();
          bundle.Data.Add("job_id", info.JobId.ToString());
          bundle.Data.Add("sub_task_id", info.SubtaskId.ToString());
          bundle.Data.Add("THEME_COLOR", info.ThemeColor);

          // can't do an add during reloading. Not sure why really, introduces exception if the subtask is the one that have a remove subtask command!
          var subtaskViewModel = new ItemCreationSubTaskViewModel();
          subtaskViewModel.Init(bundle);
          // The subtask is pushed directly instead of through AddExecution, so it hooks no cancel
          // handlers and does not change the darker theme colour.
          ViewModelStack.Push(subtaskViewModel);
        }
      }
    }

    protected override void SaveStateToBundle(IMvxBundle bundle)
    {
      // Only job ids, subtask ids and theme colours are saved; each view model is recreated from
      // these when the stack is reloaded.
      var writer = new StringWriter();
      var serializer = new JsonDotNetSerializer();

      var infos = new List<ExecutionStackInfoItem>();
      // skip the back button viewmodel with 'Skip'
      foreach (var vm in ViewModelStack.Reverse().Skip(1))
      {
        var execution = vm as ExecutionViewModel;
        if (execution != null)
          infos.Add(new ExecutionStackInfoItem { JobId = execution.JobId, ThemeColor = execution.ThemeColor});
        else
        {
          var subtask = vm as ItemCreationSubTaskViewModel;
          if (subtask != null)
            infos.Add(new ExecutionStackInfoItem{JobId = subtask.ParentJobId, SubtaskId = subtask.Model.Identity, ThemeColor = subtask.ThemeColor});
        }
      }

      serializer.Serialize(infos, writer);

      bundle.Data.Add("EXECUTION_STACK_INFOS", writer.ToString());
      base.SaveStateToBundle(bundle);
    }

    #endregion

    // Adds an executionviewmodel and sets it to active one - this means that it should be shown
    public void AddExecution(ExecutionViewModel executionViewModel)
    {
      // The contextual view gets a darker theme colour, made by lowering the new execution's
      // colour brightness by 0.25.
      ContextualViewModel.DarkerThemeColor = executionViewModel.ThemeColor.ChangeColorBrightness(-0.25f);

      // switch from previous last execution, if there is one
      var lastExecution = LastExecutionOrNull();
      // Handlers are moved off the previous execution so that only the top execution's cancel
      // state drives the wrapper's command and event.
      if (lastExecution != null)
      {
        lastExecution.CancelCommand.CanExecuteChanged -= CancelCommand_CanExecuteChanged;
        lastExecution.CanCancelExecutionChanged -= CancelCommand_CanExecuteChanged;
      }

      executionViewModel.CancelCommand.CanExecuteChanged += CancelCommand_CanExecuteChanged;
      executionViewModel.CanCancelExecutionChanged += CancelCommand_CanExecuteChanged;

      ViewModelStack.Push(executionViewModel);
      CancelCurrentExecutionCommand.RaiseCanExecuteChanged();
    }

    public void RemoveExecution()
    {
      // The stack must not be empty for Peek, and when a subtask is on top nothing is removed.
      if (!(ViewModelStack.Peek() is ExecutionViewModel)) return;

      var execution = ViewModelStack.Pop() as ExecutionViewModel;
      execution.CancelCommand.CanExecuteChanged -= CancelCommand_CanExecuteChanged;
      execution.CanCancelExecutionChanged -= CancelCommand_CanExecuteChanged;

      // switch to previous last execution, if there is one
      var lastExecution = LastExecutionOrNull();
      // The previous execution, if there is one, takes the handlers back; when none is left,
      // workflow messages are no longer received.
      if (lastExecution != null)
      {
        lastExecution.CancelCommand.CanExecuteChanged += CancelCommand_CanExecuteChanged;
        lastExecution.CanCancelExecutionChanged += CancelCommand_CanExecuteChanged;
      }
      else
        Mvx.Resolve<IMvxMessenger>().Unsubscribe<StartOrContinueWorkflowMessage>(startWorkflowToken);

      CancelCurrentExecutionCommand.RaiseCanExecuteChanged();
    }

    public ExecutionViewModel LastExecutionOrNull()
    {
      // OfType keeps the top-to-bottom order, so this returns the topmost execution even when
      // subtasks sit above it, or null when there is none.
      return ViewModelStack.OfType<ExecutionViewModel>().FirstOrDefault();
    }

    public event EventHandler CanCancelCurrentExecutionChanged;

    /// <summary>
    /// Relays a change in the top execution's cancel state to both the wrapper's command and
    /// CanCancelCurrentExecutionChanged listeners.
    /// </summary>
    private void CancelCommand_CanExecuteChanged(object sender, EventArgs e)
    {
      CancelCurrentExecutionCommand.RaiseCanExecuteChanged();
      CanCancelCurrentExecutionChanged?.Invoke(this, EventArgs.Empty);
    }

    private async void CancelCurrentExecution()
    {
      // just in case
      if (ViewModelStack.Count != 1) return;

      // The execution is cancelled only after the user confirms the quit dialog, and the
      // workflow-message subscription is dropped after that.
      var execution = LastExecutionOrNull();
      if (execution.CancelCommand.CanExecute())
      {
        if (await Mvx.Resolve<IDialogService>().ShowDialog(Translations.Quit, Translations.QuitWorkflow, Translations.Quit, Translations.Cancel, true))
        {
          execution.CancelCommand.Execute();
          Mvx.Resolve<IMvxMessenger>().Unsubscribe<StartOrContinueWorkflowMessage>(startWorkflowToken);
        }
      }
    }

    private bool CanCancelCurrentExecution()
    {
      // The same single-item rule as CancelCurrentExecution keeps the command's enabled state in
      // line with what the action does.
      if (ViewModelStack.Count != 1) return false;

      return LastExecutionOrNull().CancelCommand.CanExecute();
    }

    private void BackCurrentExecution()
    {
      // Back runs only when a single view model is stacked and the execution's own back command
      // allows it.
      if (ViewModelStack.Count == 1 && LastExecutionOrNull().BackCommand.CanExecute())
        LastExecutionOrNull().BackCommand.Execute();
    }
    private bool CanBackCurrentExecution() => ViewModelStack.Count == 1;

    #region back button
    internal void OnEnteredUserStep()
    {
      // The back-button events carry no data and only tell subscribed views which navigation
      // change happened.
      OnEnteredStep?.Invoke(this, EventArgs.Empty);
    }

    public void HideHistory()
    {
      OnHistoryHidden?.Invoke(this, EventArgs.Empty);
    }

    public void RemoveSubTask()
    {
      OnRemoveSubtask?.Invoke(this, EventArgs.Empty);
    }

    internal void OnExitStep()
    {
      OnExitedStep?.Invoke(this, EventArgs.Empty);
    }

    internal void OnExecutionFinished()
    {
      // The subscription is dropped only when the finishing execution is the sole item on the
      // stack.
      if (ViewModelStack.Count == 1)
        Mvx.Resolve<IMvxMessenger>().Unsubscribe<StartOrContinueWorkflowMessage>(startWorkflowToken);
    }

    /// <summary>
    /// Assigned in the constructor and shared by all three unsubscribe paths.
    /// </summary>
    private MvxSubscriptionToken startWorkflowToken;

    #endregion
  }
}
