using System;
using System.Linq;
using System.Reflection;
using ElbeRix.Flow.Client.MvvmCross;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Jobs
{
    /// <summary>Issue 10: the results of finished workflows queued for the server (J44-J49) and their sender (J51).</summary>
    [Collection("Program")]
    public class Issue10PendingTransactionTests
    {
        // J44: the queued results show Waiting, then follow the sender live: the refused one Error, the taken one Sent.
        [Fact]
        public void PendingTransactionsShowWhereTheyStand()
        {
            using (var program = TestProgram.Start())
            {
                Pending.SignIn(program);
                Pending.Finish(program, Pending.FailingWorkflow, true, Pending.Reason);
                Pending.Finish(program, Pending.OfflineWorkflow, true, Pending.Count);
                program.Do("run LoadOfflineDataCommand");
                var rows = program.WaitFor<OfflineDataViewModel>().PendingHandovers;
                Assert.Equal(new[] { "Waiting", "Waiting" }, rows.Select(r => r.StatusText));
                Assert.Equal("#808080", rows[0].StatusTextViewColor);
                Assert.Equal(new[] { "Failing on the server", "Offline workflow" }, rows.Select(r => r.ActionParts.Single().Text));
                var raised = Issue12.Raised(rows[0]);
                var retryOffered = false;
                rows[0].TryAgainCommand.CanExecuteChanged += (s, e) => retryOffered = true;

                program.Do("network on");
                Pending.Send();
                Issue8.Eventually(() => rows[0].Status == PendingHandoverTransactionStatus.Error && rows[1].Status == PendingHandoverTransactionStatus.Sent);
                Assert.Equal(new[] { "#FFA500", "#009900" }, rows.Select(r => r.StatusTextViewColor));
                Assert.Equal("Error, see the details", rows[0].StatusText);
                // A bound view hears of the new parts, the error arrow and the retry that is now offered.
                Issue8.Eventually(() => raised.Contains("ActionParts") && raised.Contains("ErrorMessageArrowVisible") && retryOffered);
            }
        }

        // J45: selecting a failed row shows its error details, selecting it again hides them.
        [Fact]
        public void SelectingAFailedTransactionShowsAndHidesItsError()
        {
            using (var program = TestProgram.Start())
            {
                var row = Pending.Failed(program);
                Assert.Equal("The server refused the result of Failing on the server.", row.ErrorDetails);
                program.Do("run ItemSelectedCommand PendingHandovers[0]");
                Assert.True(row.AditionalErrorInfoShowing);
                program.Do("run ItemSelectedCommand PendingHandovers[0]");
                Assert.False(row.AditionalErrorInfoShowing);
            }
        }

        // J46: a retried transaction waits again and goes with the next sending; only a failed one can be retried.
        [Fact]
        public void RetryingAFailedTransactionSendsItAgain()
        {
            using (var program = TestProgram.Start())
            {
                var row = Pending.Failed(program);
                program.Do("network off", "run PendingHandovers[0].TryAgainCommand");
                Issue8.Eventually(() => row.Status == PendingHandoverTransactionStatus.Waiting);
                program.Do("run PendingHandovers[0].TryAgainCommand");
                Assert.Contains("PendingHandovers[0].TryAgainCommand is disabled", program.Output.ToString());

                program.Do("network on");
                Pending.Send();
                Issue8.Eventually(() => row.Status == PendingHandoverTransactionStatus.Error);
            }
        }

        // J47: deleting a failed transaction asks first; declined it stays, confirmed it is gone for good, also after a restart.
        [Fact]
        public void DeletingAFailedTransactionAsksFirst()
        {
            using (var program = TestProgram.Start())
            {
                Pending.Failed(program);
                var screen = program.WaitFor<OfflineDataViewModel>();
                program.Do("run PendingHandovers[0].DeleteHandoverCommand", "answer no", "wait");
                Assert.Single(screen.PendingHandovers);
                Assert.Contains("? Delete transaction", program.Output.ToString());

                program.Do("run PendingHandovers[0].DeleteHandoverCommand", "answer yes", "wait");
                Assert.Empty(screen.PendingHandovers);
                program.Restart();
                program.WaitFor<HomeViewModel>();
                program.Do("run LoadOfflineDataCommand");
                Assert.Empty(program.WaitFor<OfflineDataViewModel>().PendingHandovers);
            }
        }

        // J48: asking for help sends the request; the row then waits for the answer: no retry, no delete, no second request.
        [Fact]
        public void AskingForHelpOnAFailedTransaction()
        {
            using (var program = TestProgram.Start())
            {
                var row = Pending.Failed(program);
                var screen = program.WaitFor<OfflineDataViewModel>();
                Assert.False(screen.RefreshHelpRequestsButtonVisible);
                program.Do("set PendingHandovers[0].Comment \"The price list is old\"", "run PendingHandovers[0].AskForHelpCommand");
                Issue8.Eventually(() => row.HasHelpRequest && screen.RefreshHelpRequestsButtonVisible);

                Assert.Equal("Waiting for a response", row.GetHelpRequestText);
                Assert.False(row.SendHelpButtonVisible);
                Assert.False(row.DeleteEnabled);
                Assert.False(row.TryAgainEnabled);
                Assert.False(row.AskForHelpCommand.CanExecute(null));
            }
        }

        // J49: refreshing reads the administrator's answer: the request was sent back with a comment, so it may be retried.
        [Fact]
        public void RefreshingHelpRequestsShowsTheAnswer()
        {
            using (var program = TestProgram.Start())
            {
                var row = Pending.Failed(program);
                program.Do("run PendingHandovers[0].AskForHelpCommand");
                Issue8.Eventually(() => row.HasHelpRequest);
                Issue9.AnswerHelpRequest(program, row.Identifier, "Prices%20updated");

                program.Do("run RefreshHelpRequestsCommand", "wait");
                Issue8.Eventually(() => row.GetHelpRequestText == "Sent back to you");
                Assert.Equal("Prices updated", row.HelpRequestResponseComment);
                Assert.True(row.IsHelpRequestResponseCommentVisible);
                Assert.True(row.TryAgainEnabled);
                Assert.Equal("#0E7F2A", row.TryAgainColor);
            }
        }

        // J51: a workflow finished offline from its package is queued, kept while offline, and sent once back online.
        [Fact]
        public void AWorkflowFinishedOfflineIsSentWhenBackOnline()
        {
            using (var program = TestProgram.Start())
            {
                Pending.SignIn(program);
                program.Do("run LoadOfflineDataCommand");
                var screen = program.WaitFor<OfflineDataViewModel>();
                program.Do("run ItemSelectedCommand SuitCases[0]");
                Issue8.Eventually(() => screen.SuitCases[0].LastSync.HasValue && !screen.IsSynchronizing);
                program.Do("run WorkflowsCommand", "wait HomeViewModel", "network off");
                Pending.Finish(program, Pending.OfflineWorkflow, false, Pending.Count);
                Pending.Send();
                program.Do("wait");
                Assert.Empty(program.Server.FinishedExecutions);

                program.Do("network on");
                Pending.Send();
                Issue8.Eventually(() => program.Server.FinishedExecutions.Count == 1);
                Assert.Contains("Screws M4", program.Server.FinishedExecutions[0].Result);
            }
        }
    }

    /// <summary>What the pending-transaction tests share: signing in, finishing workflows, sending the queue.</summary>
    static class Pending
    {
        /// <summary>Anna on Home, with the device set not to ask about expired packages (which would ask on each return to Home).</summary>
        public static void SignIn(TestProgram program)
        {
            program.SignIn();
            program.Do("run SettingsSelectedCommand", "wait UserSettingsViewModel", "set PromptOfflineDataRefresh false", "back", "wait HomeViewModel");
        }

        public const string OfflineWorkflow = "Menu.Menus[0].WorkflowCategories[2].Items[0]", FailingWorkflow = "Menu.Menus[0].WorkflowCategories[3].Items[0]";

        /// <summary>What is typed into each step of the offline workflow (a stock count, then its confirmation) and of the failing one.</summary>
        public static readonly string[][] Count =
        {
            new[] { "set CurrentStepOrNull.Controls[0].ValueText \"Screws M4\"", "set CurrentStepOrNull.Controls[1].Value 120" }, new string[0]
        };

        public static readonly string[][] Reason = { new[] { "set CurrentStepOrNull.Controls[0].ValueText \"Wrong price\"" } };

        /// <summary>Runs the menu's workflow to its end (going offline once it has started, if asked): each step's inputs typed, its first exit taken.</summary>
        public static void Finish(TestProgram program, string menuItem, bool goOffline, string[][] steps)
        {
            program.Do("run ItemSelectedCommand " + menuItem);
            var execution = program.WaitFor<ExecutionViewModel>();
            if (goOffline)
                program.Do("network off");
            object last = null;
            foreach (var inputs in steps)
            {
                Issue8.Eventually(() => !execution.IsBusy && execution.CurrentStepOrNull != null && execution.CurrentStepOrNull != last);
                last = execution.CurrentStepOrNull;
                program.Do("wait");
                program.Do(inputs);
                program.Do("run CurrentStepOrNull.SelectExitCommand CurrentStepOrNull.Exits[0]");
            }
            program.WaitFor<HomeViewModel>();
        }

        /// <summary>Anna's refused result of the failing workflow, shown failed on the offline screen.</summary>
        public static PendingHandoverViewModel Failed(TestProgram program)
        {
            SignIn(program);
            Finish(program, FailingWorkflow, false, Reason);
            program.Do("run LoadOfflineDataCommand");
            var row = program.WaitFor<OfflineDataViewModel>().PendingHandovers.Single();
            Send();
            Issue8.Eventually(() => row.Status == PendingHandoverTransactionStatus.Error);
            return row;
        }

        /// <summary>The sender's time has come: App's queue of pending transactions is sent now.</summary>
        public static void Send()
        {
            Offline.Tick(typeof(App).GetField("queueExecutor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(App.Instance));
        }
    }
}
