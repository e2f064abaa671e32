using System;
using System.Linq;
using System.Threading;
using Cirrious.CrossCore;
using ElbeRix.Flow.Client.MvvmCross;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Home;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;
using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Communication.DC.Extensions;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Jobs
{
    /// <summary>Signing in and opening the workflows of the server stand-in's data, as a user does from the home screen.</summary>
    static class Issue11Flow
    {
        public const string Basic = "Menu.Menus[0].WorkflowCategories[0].Items[0]";
        public const string Special = "Menu.Menus[0].WorkflowCategories[0].Items[2]";
        public const string SubTasks = "Menu.Menus[0].WorkflowCategories[1].Items[1]";
        public static readonly Guid BasicIdentity = Guid.Parse("a0000000-0000-0000-0000-000000000001");

        /// <summary>Signed in as anna on a device that has been told about offline data before, so the only questions are the jobs' own.</summary>
        public static TestProgram SignedIn()
        {
            var program = TestProgram.Start();
            var preferences = Mvx.Resolve<ISharedPreferencesService>();
            preferences.PutSharedBool("PromptMeIfOfflineDataNeedsRefresh", false);
            preferences.PutSharedBool(WorkflowMenuCollectionViewModel.HAS_ASKED_FOR_AUTO_RELOAD_SETTING_2, true);
            program.Do("set ServerAddress " + program.Address.Substring("http://".Length), "run TryConnectCommand", "wait EnterViewModel",
                "set UserName anna", "run EnterCommand", "wait ExternalCredentialsViewModel",
                "set ExternalCredentialsDataSource[1].Password anna1", "set ExternalCredentialsDataSource[2].Password sap1", "run LoginCommand");
            program.WaitFor<HomeViewModel>();
            return program;
        }

        public static ExecutionViewModel Open(this TestProgram program, string menuItem)
        {
            program.Do("run ItemSelectedCommand " + menuItem);
            var execution = program.WaitFor<ExecutionViewModel>();
            program.Do("wait");
            return execution;
        }

        /// <summary>Runs host command lines, then waits until the program is idle.</summary>
        public static void Then(this TestProgram program, params string[] lines)
        {
            program.Do(lines);
            program.Do("wait");
        }

        /// <summary>Basic steps, first step: customer and quantity, then Next.</summary>
        public static void FillOrder(this TestProgram program, string quantity = "3")
        {
            program.Then("set CurrentStepOrNull.Controls[1].Value ACME", "set CurrentStepOrNull.Controls[2].Value " + quantity, "run CurrentStepOrNull.Exits[0].ExitSelectedCommand");
        }

        /// <summary>Special steps: the route (0 careful, 1 fast), then Next; the job runs on to the next step that waits.</summary>
        public static void ChooseRoute(this TestProgram program, int route)
        {
            program.Then("set CurrentStepOrNull.Controls[0].SelectedIndex " + route, "run CurrentStepOrNull.Exits[0].ExitSelectedCommand");
        }

        public static UserStepViewModel UserStep(this ExecutionViewModel execution) => Assert.IsType<UserStepViewModel>(execution.CurrentStepOrNull);

        public static string StepTitle(this ExecutionViewModel execution) => execution.UserStep().Model.Souvenir.Text;

        public static bool Until(Func<bool> condition, int seconds)
        {
            var deadline = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < deadline)
                Thread.Sleep(200);
            return condition();
        }

        /// <summary>Sub-tasks and check lists: the customer, then the verb sub-task "Add a note"; its job starts in the background, then its execution shows.</summary>
        public static ExecutionViewModel StartNoteSubTask(this TestProgram program)
        {
            program.Do("set CurrentStepOrNull.Controls[0].Value ACME", "run ActivateItemCommand CurrentStepOrNull.Controls[1].SubTasks[0]");
            Assert.True(Until(() => program.Host.Current is ExecutionViewModel e && e.IsSubWorkflow, 30));
            program.Do("wait");
            return (ExecutionViewModel)program.Host.Current;
        }

        /// <summary>The join step asks the server in the background, which the host's wait does not see: until the job has moved on.</summary>
        public static void RefreshUntilReleased(this TestProgram program, ExecutionViewModel execution)
        {
            program.Do("run CurrentStepOrNull.RefreshHoldStatusCommand");
            Assert.True(Until(() => execution.CurrentStepOrNull is UserStepViewModel, 30));
            program.Do("wait");
        }
    }

    // Issue 11: running a workflow (jobs-execution J01-J16, jobs-session J53-J56).
    [Collection("Program")]
    public class Issue11ExecutionTests
    {
        // J01 (and Home's J14): opening a workflow of the menu moves the new job to its first step, in the menu's colour; opening it again resumes the job where it was left.
        [Fact]
        public void OpeningAWorkflowShowsItsFirstStepAndResumesAPausedJob()
        {
            using (var program = Issue11Flow.SignedIn())
            {
                var execution = program.Open(Issue11Flow.Basic);
                Assert.Equal("Basic steps", execution.Title);
                Assert.Equal("#4A90D9", execution.ThemeColor);
                Assert.Equal("Order", execution.StepTitle());
                Assert.Single(execution.Steps);

                program.FillOrder();
                program.Then("run @BackCurrentExecutionCommand");
                program.WaitFor<HomeViewModel>();

                var resumed = program.Open(Issue11Flow.Basic);
                Assert.Equal(execution.JobId, resumed.JobId);
                Assert.Equal("Check", resumed.StepTitle());
                Assert.Equal(2, resumed.Steps.Count);
            }
        }

        // J02: the single exit is disabled while an input is not acceptable; taken, it enters the next step.
        [Fact]
        public void TheSingleExitLeadsOnOnceEveryInputIsAcceptable()
        {
            using (var program = Issue11Flow.SignedIn())
            {
                var execution = program.Open(Issue11Flow.Basic);
                var exit = execution.UserStep().Exits.Single();
                Assert.Equal("Next", exit.Text);

                program.FillOrder("0");
                Assert.False(exit.IsEnabled);
                Assert.Contains("ExitSelectedCommand is disabled", program.Output.ToString());
                Assert.Equal("Order", execution.StepTitle());

                program.FillOrder("3");
                Assert.Equal("Check", execution.StepTitle());
                Assert.Equal("ACME", ((RecordFieldViewModel)execution.UserStep().Controls[0]).Text);
            }
        }

        // J03: of several exits the chosen one is taken: a backtracking one (always enabled) returns to the order, the default one goes on.
        [Fact]
        public void TheChosenExitDecidesTheNextStep()
        {
            using (var program = Issue11Flow.SignedIn())
            {
                var execution = program.Open(Issue11Flow.Basic);
                program.FillOrder();
                var exits = execution.UserStep().Exits;
                Assert.Equal(new[] { "Accept", "Correct the order", "Hand over for review" }, exits.Select(e => e.Text));
                Assert.True(exits[0].IsDefault && exits[1].IsAlwaysEnabled);

                program.Then("run CurrentStepOrNull.Exits[1].ExitSelectedCommand");
                Assert.Equal("Order", execution.StepTitle());
                Assert.Single(execution.Steps);
                Assert.Equal("ACME", ((TextInputViewModel)execution.UserStep().Controls[1]).Value);

                program.Then("run CurrentStepOrNull.Exits[0].ExitSelectedCommand");
                program.Then("run CurrentStepOrNull.Exits[0].ExitSelectedCommand");
                Assert.Equal("Done", execution.StepTitle());
            }
        }

        // J04: completing an input focuses the next one; completing the last one leaves the step by its exit.
        [Fact]
        public void CompletingTheLastInputLeavesTheStep()
        {
            using (var program = Issue11Flow.SignedIn())
            {
                var execution = program.Open(Issue11Flow.Basic);
                var quantity = execution.UserStep().Controls[2];

                program.Then("set CurrentStepOrNull.Controls[1].Value ACME", "call CurrentStepOrNull.Controls[1].OnComplete");
                Assert.True(quantity.IsFocused);
                Assert.Equal("Order", execution.StepTitle());

                program.Then("set CurrentStepOrNull.Controls[2].Value 2", "call CurrentStepOrNull.Controls[2].OnComplete");
                Assert.Equal("Check", execution.StepTitle());
            }
        }

        // J05: finishing closes the execution and starts the follow-up workflow; the result waits offline as a pending transaction and reaches the server online.
        [Fact]
        public void AFinishedJobsResultReachesTheServerAndItsFollowUpStarts()
        {
            using (var program = Issue11Flow.SignedIn())
            {
                var special = program.Open(Issue11Flow.Special);
                program.ChooseRoute(1);
                Assert.Equal("Done", special.StepTitle());
                Assert.Equal("Exit workflow", special.UserStep().Exits.Single().Text);

                program.Do("network off", "run CurrentStepOrNull.Exits[0].ExitSelectedCommand");
                Assert.True(Issue11Flow.Until(() => program.Host.Current is ExecutionViewModel e && e != special && e.Title == "Basic steps", 30));

                var pending = App.Instance.State.RuntimeSession.PendingActions().Single();
                Assert.Equal(special.JobId.ToString(), pending.Identifier);
                Assert.Equal(PendingWorkflowActionStatus.Pending, pending.Status);
                Assert.Null(App.Instance.State.RuntimeSession.GetRunningJob(special.JobId));

                program.Do("network on");
                Assert.True(Issue11Flow.Until(() => program.Server.FinishedExecutions.Any(f => f.Execution == special.JobId), 45));
                Assert.Contains("\"Route\": \"Fast\"", program.Server.FinishedExecutions.Single().Result);
            }
        }

        // J06, J53: quitting asks first; declined, the execution stays; confirmed, the job is dropped and home is shown.
        [Fact]
        public void QuittingAfterConfirmationDropsTheJob()
        {
            using (var program = Issue11Flow.SignedIn())
            {
                var execution = program.Open(Issue11Flow.Basic);
                program.FillOrder();

                program.Do("run @CancelCurrentExecutionCommand", "answer Cancel", "wait");
                Assert.Same(execution, program.Host.Current);
                Assert.Contains("? Quit: Quit this workflow? [Quit/Cancel]", program.Output.ToString());

                program.Do("run @CancelCurrentExecutionCommand", "answer Quit");
                program.WaitFor<HomeViewModel>();
                Assert.Null(App.Instance.State.RuntimeSession.GetRunningJob(execution.JobId));
            }
        }

        // J07, J54: leaving a job the user has not worked on drops it; a sub-execution asks before it is removed and the parent shows again.
        [Fact]
        public void LeavingTheScreenPausesOrDropsTheJob()
        {
            using (var program = Issue11Flow.SignedIn())
            {
                var untouched = program.Open(Issue11Flow.Basic);
                program.Then("run @BackCurrentExecutionCommand");
                program.WaitFor<HomeViewModel>();
                Assert.Null(App.Instance.State.RuntimeSession.GetRunningJob(untouched.JobId));

                var parent = program.Open(Issue11Flow.SubTasks);
                var sub = program.StartNoteSubTask();
                Assert.True(sub.IsSubWorkflow);
                Assert.False(sub.MainExecutionWrapperViewModel.BackCurrentExecutionCommand.CanExecute(null));

                program.Do("run BackCommand", "answer Cancel", "wait");
                Assert.Same(sub, program.Host.Current);
                program.Do("run BackCommand", "answer Remove", "wait");
                Assert.Same(parent, program.Host.Current);
                Assert.Single(parent.MainExecutionWrapperViewModel.ViewModelStack);
            }
        }

        // J08: the history shows what was entered; tapping an earlier step (its row or its souvenir) goes back to it, editable again.
        [Fact]
        public void TappingAnEarlierStepGoesBackToIt()
        {
            using (var program = Issue11Flow.SignedIn())
            {
                var execution = program.Open(Issue11Flow.Basic);
                program.FillOrder();
                program.Then("run CurrentStepOrNull.Exits[0].ExitSelectedCommand");
                program.Then("run ToggleHistoryCommand");
                Assert.True(execution.IsShowingHistory);
                var order = (UserStepViewModel)execution.Steps[0].Item;
                Assert.Equal("Customer: ACME" + Environment.NewLine + Environment.NewLine + "Quantity: 3", order.SouvenirOrNull.BlurbText);

                program.Then("run Steps[1].Command");
                Assert.Equal("Check", execution.StepTitle());
                Assert.Equal(2, execution.Steps.Count);

                Thread.Sleep(1100); // a second tap within a second is ignored
                program.Then("run ActivateItemCommand Steps[0].Item.SouvenirOrNull");
                Assert.Same(order, execution.CurrentStepOrNull);
                Assert.True(order.IsEnabled);
                Assert.False(order.HasSouvenir);
                Assert.Single(execution.Steps);
            }
        }

        // J09, J11: a machine step shows "Working" then "Done" with its message; a checkpoint shows a toast, stays in the history and cannot be moved back past.
        [Fact]
        public void MachineStepAndCheckpointShowInTheTrail()
        {
            using (var program = Issue11Flow.SignedIn())
            {
                var execution = program.Open(Issue11Flow.Special);
                program.ChooseRoute(0);

                var output = program.Output.ToString();
                Assert.Contains("machine step: Running Working Checking the order", output);
                Assert.Contains("machine step: Completed Done Checking the order", output);
                Assert.Contains("toast: Order checked: The order was checked.", output);
                var machine = execution.Steps.Select(s => s.Item).OfType<MachineStepViewModel>().Single();
                Assert.True(machine.ShowInHistory);
                var checkpoint = execution.Steps.Select(s => s.Item).OfType<CheckpointViewModel>().Single();
                Assert.Equal("Order checked", checkpoint.Title);
                Assert.True(checkpoint.ShowInHistory);

                var count = execution.Steps.Count;
                program.Then("run ActivateItemCommand Steps[0].Item.SouvenirOrNull");
                Assert.Equal(count, execution.Steps.Count);
            }
        }

        // J10: a join step holds the job until another user's execution has finished, then moves on; a rebuilt join step in the history does not move the job.
        [Fact]
        public void AJoinStepWaitsForOtherUsers()
        {
            using (var program = Issue11Flow.SignedIn())
            {
                var execution = program.Open(Issue11Flow.Special);
                program.ChooseRoute(0);
                Assert.IsType<JoinStepViewModel>(execution.CurrentStepOrNull);
                Assert.False(execution.MoveForwardCommand.CanExecute(null));

                program.Server.FinishedExecutions.Add((Guid.NewGuid(), Issue11Flow.BasicIdentity, "ben", "{}"));
                program.RefreshUntilReleased(execution);
                Assert.Contains("toast: Pending tasks completed", program.Output.ToString());
                Assert.Equal("Done", execution.StepTitle());

                program.Then("run @BackCurrentExecutionCommand");
                var resumed = program.Open(Issue11Flow.Special);
                Assert.Contains(resumed.Steps, s => s.Item is JoinStepViewModel);
                Thread.Sleep(16000);
                program.Do("wait");
                Assert.Same(resumed, program.Host.Current);
                Assert.Equal("Done", resumed.StepTitle());
            }
        }

        // J12, J55: a pinned step stays in the wrapper's panel, whose bar shows once it comes; its inputs write to the job, its panel grows, shrinks and expands one step at a time.
        [Fact]
        public void APinnedStepStaysAtHand()
        {
            using (var program = Issue11Flow.SignedIn())
            {
                var execution = program.Open(Issue11Flow.Special);
                var raised = Issue12.Raised(execution.MainExecutionWrapperViewModel.ContextualViewModel);
                program.ChooseRoute(0);
                Assert.Contains("IsMinimalPinnedBarVisible", raised);
                Assert.Contains("IsSmallerButtonVisible", raised);
                var wrapper = execution.MainExecutionWrapperViewModel;
                var pinned = wrapper.PinnedSteps.Single();
                Assert.Same(pinned, wrapper.FocusedPinnedStep);
                Assert.Equal(App.Instance.ActiveTheme.HexCodeForIndexOrFirstOrEmpty(2), pinned.BackgroundColor);
                Assert.Equal("Notes stay at hand", ((StaticTextViewModel)pinned.ControlsNotExpanded[0]).Text);

                program.Then("run @TogglePinnedStepCommand @PinnedSteps[0]");
                Assert.True(pinned.IsExpanded);
                program.Then("run @TogglePinnedStepCommand @PinnedSteps[0]");
                Assert.False(pinned.IsExpanded);
                program.Then("run @ContextualViewModel.BiggerFromHiddenCommand", "run @ContextualViewModel.BiggerPinnedCommand");
                Assert.Equal(PinnedSize.HalfScreen, wrapper.ContextualViewModel.CurrentPinnedSize);

                program.Server.FinishedExecutions.Add((Guid.NewGuid(), Issue11Flow.BasicIdentity, "ben", "{}"));
                program.Do("set @PinnedSteps[0].ControlsNotExpanded[1].Value Fragile");
                program.RefreshUntilReleased(execution);
                Assert.Equal("Fragile", ((RecordFieldViewModel)execution.UserStep().Controls[0]).Text);
            }
        }

        // J13: a scan goes to the control with scan focus, else the first completable one, which takes the focus.
        [Fact]
        public void AScannedBarcodeGoesToTheStepsTargetControl()
        {
            using (var program = Issue11Flow.SignedIn())
            {
                var execution = program.Open(Issue11Flow.Basic);
                var controls = execution.UserStep().Controls;
                string customer = null, quantity = null;
                controls[1].ScanEvent += (s, e) => customer = e.Value;
                controls[2].ScanEvent += (s, e) => quantity = e.Value;

                program.Then("call OnBarcodeScanned \"4711\"");
                Assert.Equal("4711", customer);
                Assert.True(controls[1].IsFocused);

                program.Then("set CurrentStepOrNull.Controls[2].HasScanFocus true", "call OnBarcodeScanned \"12\"");
                Assert.Equal("12", quantity);
                Assert.Equal("4711", customer);
            }
        }

        // J14: a push notification opens the execution it names from the inbox, on a cleared history; an unknown one leaves home with a user error.
        [Fact]
        public void APushNotificationOpensItsExecution()
        {
            using (var program = Issue11Flow.SignedIn())
            {
                program.Open(Issue11Flow.Basic);
                program.Do("call StartExecutionFromNotification c0000000-0000-0000-0000-000000000001 \"#123456\"", "wait HomeViewModel");
                var execution = program.WaitFor<ExecutionViewModel>();
                Assert.Equal(Guid.Parse("c0000000-0000-0000-0000-000000000001"), execution.JobId);
                Assert.Equal("#123456", execution.ThemeColor);

                program.Do("call StartExecutionFromNotification c0000000-0000-0000-0000-000000000099 \"#123456\"", "wait HomeViewModel", "wait");
                Assert.IsType<HomeViewModel>(program.Host.Current);
                Assert.Single(program.Printed("error: The execution is not in your inbox."));
            }
        }

        // J15: after the process is restarted the job is read back from the device: brought back, its screen shows again at its step; started anew, the menu resumes it.
        [Fact]
        public void AfterARestartTheJobGoesOnWhereItWas()
        {
            using (var program = Issue11Flow.SignedIn())
            {
                var execution = program.Open(Issue11Flow.Basic);
                program.FillOrder();

                program.Options.Restore = true;
                program.Restart();
                var restored = program.WaitFor<ExecutionViewModel>();
                Assert.NotSame(execution, restored);
                Assert.Equal(execution.JobId, restored.JobId);
                Assert.Equal("Check", restored.StepTitle());

                program.Options.Restore = false;
                program.Restart();
                program.WaitFor<HomeViewModel>();
                var resumed = program.Open(Issue11Flow.Basic);
                Assert.Equal(execution.JobId, resumed.JobId);
                Assert.Equal(new[] { "Order", "Check" }, resumed.Steps.Select(s => ((UserStepViewModel)s.Item).Model.Souvenir.Text));
            }
        }

        // J16: a job handed over to the server closes its screen; taken again from the inbox, it goes on at the next step.
        [Fact]
        public void AHandedOverJobLeavesTheScreen()
        {
            using (var program = Issue11Flow.SignedIn())
            {
                var execution = program.Open(Issue11Flow.Basic);
                program.FillOrder();
                program.Do("run CurrentStepOrNull.Exits[2].ExitSelectedCommand");
                program.WaitFor<HomeViewModel>();
                Assert.Null(App.Instance.State.RuntimeSession.GetRunningJob(execution.JobId));

                program.Do("call StartWorkflowFromNotification " + execution.JobId + " \"#4A90D9\"");
                var taken = program.WaitFor<ExecutionViewModel>();
                program.Do("wait");
                Assert.Equal(execution.JobId, taken.JobId);
                Assert.Equal("Review", taken.StepTitle());
            }
        }

        // J56: the wrapper's stack of executions (a sub-execution over its parent) is rebuilt when the program is brought back after a restart.
        [Fact]
        public void AfterARestartTheStackOfExecutionsIsRebuilt()
        {
            using (var program = Issue11Flow.SignedIn())
            {
                var parent = program.Open(Issue11Flow.SubTasks);
                var sub = program.StartNoteSubTask();

                program.Options.Restore = true;
                program.Restart();
                var restored = program.WaitFor<ExecutionViewModel>();
                var stack = restored.MainExecutionWrapperViewModel.ViewModelStack.Cast<ExecutionViewModel>().ToList();
                Assert.Equal(new[] { sub.JobId, parent.JobId }, stack.Select(e => e.JobId));
                Assert.True(restored.IsSubWorkflow);
                Assert.Equal(parent.JobId, restored.ProcessId);
            }
        }
    }
}
