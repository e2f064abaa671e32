using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ElbeRix.Flow.Client.MvvmCross;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Home;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Jobs
{
    /// <summary>What the issue-9 tests share: what was printed, another user's device.</summary>
    internal static class Issue9
    {
        /// <summary>The text was printed, or is within the patience.</summary>
        public static void Saw(TestProgram program, string text)
        {
            var deadline = DateTime.Now + TestProgram.Patience;
            while (!program.Output.ToString().Contains(text) && DateTime.Now < deadline)
                Thread.Sleep(50);
            Assert.True(program.Output.ToString().Contains(text), "no " + text + " in:\n" + program.Output);
        }

        /// <summary>The administrator sends the help request on the execution back with a comment.</summary>
        public static void AnswerHelpRequest(TestProgram program, string execution, string comment)
        {
            using (var http = new HttpClient())
                http.PostAsync(program.Address + "/AnswerHelpRequest?EXECUTION=" + execution + "&STATUS=SentBack&COMMENT=" + comment, null).Result.EnsureSuccessStatusCode();
        }

        /// <summary>Ben signs in on his own device and takes the execution from the inbox.</summary>
        public static void BenTakes(TestProgram program, string execution)
        {
            using (var http = new HttpClient())
            {
                var session = JObject.Parse(http.PostAsync(program.Address + "/StartSession?USER=ben", new StringContent("{\"FlowPassword\":\"ben1\"}", Encoding.UTF8)).Result.Content.ReadAsStringAsync().Result);
                http.PostAsync(program.Address + "/TakeExecution?SITTING=" + session["SittingKey"] + "&EXECUTION=" + execution, new StringContent("")).Result.EnsureSuccessStatusCode();
            }
        }
    }

    /// <summary>Issue 9: home, workflow menu, settings, about, offline data, links and notifications.</summary>
    [Collection("Program")]
    public class Issue9HomeTests
    {
        // J13: the menus come from the server and a reload shows what changed there; offline the reload is refused.
        [Fact]
        public void ReloadingShowsWhatChangedOnTheServerAndIsRefusedOffline()
        {
            using (var program = TestProgram.Start())
            {
                var home = program.SignIn();
                var menu = home.Menu.Menus.Single();
                Assert.Equal(new[] { "Basics", "Lists and planning", "Offline", "Server" }, menu.WorkflowCategories.Select(c => c.CategoryTitle));
                Assert.Equal(2, ((InboxMenuItemViewModel)menu.UncategorizedItems.Single()).BadgeValue);

                Issue9.BenTakes(program, "c0000000-0000-0000-0000-000000000001");
                program.Do("run ReloadMenusAndExecutionsCommand", "wait");
                Assert.Equal(1, ((InboxMenuItemViewModel)home.Menu.Menus.Single().UncategorizedItems.Single()).BadgeValue);

                program.Do("network off", "run ReloadMenusAndExecutionsCommand");
                Issue9.Saw(program, "ReloadMenusAndExecutionsCommand is disabled");
            }
        }

        // J13 error path: a reload that cannot reach the server says so and keeps the menus.
        [Fact]
        public void AFailedReloadKeepsTheMenus()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                program.Server.Dispose();
                program.Do("run ReloadMenusAndExecutionsCommand", "wait");
                Issue9.Saw(program, "network error");
                Assert.Equal(8, ((HomeViewModel)program.Host.Current).Menu.Menus.Single().AllItems.Count);
            }
        }

        // J15, J38: an inbox of the menu opens with its executions, and closes back to Home.
        [Fact]
        public void AnInboxOpensWithItsExecutionsAndCloses()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                program.Do("run ItemSelectedCommand Menu.Menus[0].UncategorizedItems[0]");
                var inbox = program.WaitFor<InboxViewModel>();
                Assert.Equal("My tasks", inbox.Title);
                Assert.Equal(new[] { "Check delivery 4711", "Inspect machine M12" }, inbox.Items.Select(i => i.Title));

                program.Do("run CloseInboxCommand");
                program.WaitFor<HomeViewModel>();
            }
        }

        // J16: choosing a menu group tells the view to toggle it; nothing is navigated.
        [Fact]
        public void ChoosingAMenuGroupTogglesIt()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                var home = (HomeViewModel)program.Host.Current;
                var toggled = Guid.Empty;
                home.MenuToggled += (sender, e) => toggled = e.Value;
                program.Do("run ItemSelectedCommand Menu.Menus[0]", "wait");
                Assert.Equal(home.Menu.Menus[0].Identifier, toggled);
                Assert.Same(home, program.Host.Current);
            }
        }

        // J17: a running execution can be removed from the menu after confirming; one not running cannot.
        [Fact]
        public void ARunningExecutionIsRemovedFromTheMenu()
        {
            const string basicSteps = "Menu.Menus[0].WorkflowCategories[0].Items[0]";
            using (var program = TestProgram.Start())
            {
                var home = program.SignIn();
                program.Do("run ItemSelectedCommand " + basicSteps);
                var first = program.WaitFor<ExecutionViewModel>().JobId;
                program.Do("back", "wait HomeViewModel", "run ItemContextualMenuCommand Menu.Menus[0].WorkflowCategories[0].Items[1]",
                    "run ItemContextualMenuCommand " + basicSteps, "answer Remove", "wait");
                Issue9.Saw(program, "ItemContextualMenuCommand is disabled");
                Issue9.Saw(program, "? Remove the started execution?: Basic steps");
                Assert.False(((StartableWorkflowViewModel)home.Menu.Menus[0].AllItems[0]).IsRunning);

                program.Do("run ItemSelectedCommand " + basicSteps);
                Assert.NotEqual(first, program.WaitFor<ExecutionViewModel>().JobId);
            }
        }

        // J18, J22: the offline-workflows question turns automatic reloading off; "Open settings" shows it so.
        [Fact]
        public void TheAutoReloadQuestionOpensTheSettings()
        {
            using (var program = TestProgram.Start())
            {
                program.Do("set ServerAddress " + program.Address, "run TryConnectCommand", "wait EnterViewModel", "set UserName anna", "run EnterCommand",
                    "wait ExternalCredentialsViewModel", "set ExternalCredentialsDataSource[1].Password anna1", "set ExternalCredentialsDataSource[2].Password sap1", "run LoginCommand");
                program.WaitFor<HomeViewModel>();
                Issue9.Saw(program, "? Offline workflows: Automatic reloading was turned off");
                program.Do("answer Open settings");
                var settings = program.WaitFor<UserSettingsViewModel>();
                Assert.False(settings.ShouldUpdateAutomatically);
                Assert.True(settings.HasOfflineWorkflows);
            }
        }

        // J19, J20: About shows the server's name and version; offline data opens over Home.
        [Fact]
        public void AboutAndOfflineDataOpenAsModalScreens()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                program.Do("run AboutSelectedCommand");
                var about = program.WaitFor<AboutViewModel>();
                Assert.Equal("Flow stand-in", about.ServerName);
                Assert.Equal("7.12.0.0", about.ServerVersion);
                program.Do("run CloseAboutCommand", "run LoadOfflineDataCommand");

                var offline = program.WaitFor<OfflineDataViewModel>();
                Assert.Equal(2, offline.SuitCases.Count);
                Assert.Equal(2, program.Printed("== ").Count(l => l.EndsWith(" (modal)")));
            }
        }

        // J21: expired offline data is offered for download after a reload; "No" is not asked again within five minutes.
        [Fact]
        public void ExpiredOfflineDataIsOfferedAndNoHoldsForAWhile()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                program.Do("run ReloadMenusAndExecutionsCommand", "answer yes");
                var offline = program.WaitFor<OfflineDataViewModel>();
                Issue8.Eventually(() => offline.SuitCases.All(s => s.LastSync.HasValue));

                program.Do("back", "run ReloadMenusAndExecutionsCommand", "answer no", "wait", "run ReloadMenusAndExecutionsCommand", "wait");
                Assert.Equal(2, program.Printed("? Offline data expired").Length);
                Assert.IsType<HomeViewModel>(program.Host.Current);
            }
        }

        // J23: the branding logo is read from the server and handed to the view.
        [Fact]
        public void TheBrandingLogoIsHandedToTheView()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                program.Do("call GetLogoContent print false");
                Issue9.Saw(program, "callback: ");
                Assert.Matches("callback: [1-9][0-9]* bytes", program.Output.ToString());
            }
        }

        // J24: a notification of an execution handed over opens it, on Home and through the pick-up screen; a bad or foreign identity opens nothing.
        [Fact]
        public void AHandedOverExecutionOpensFromANotification()
        {
            using (var program = TestProgram.Start())
            {
                var home = program.SignIn();
                program.Do("call StartWorkflowFromNotification nonsense #4A90D9", "call StartWorkflowFromNotification c0000000-0000-0000-0000-000000000004 #4A90D9");
                Issue9.Saw(program, "failed: Unrecognized Guid format");
                Issue9.Saw(program, "The execution is not in your inbox.");
                Assert.Same(home, program.Host.Current);

                program.Do("call StartWorkflowFromNotification c0000000-0000-0000-0000-000000000001 #4A90D9");
                Assert.Equal(Guid.Parse("c0000000-0000-0000-0000-000000000001"), program.WaitFor<ExecutionViewModel>().JobId);

                program.Do("open PickUpExecutionViewModel", "run TryLoadExecutionCommand {\"ExecutionId\":\"c0000000-0000-0000-0000-000000000002\",\"ThemeColor\":\"#7B68EE\"}");
                var execution = program.WaitFor<ExecutionViewModel>();
                Assert.Equal(Guid.Parse("c0000000-0000-0000-0000-000000000002"), execution.JobId);
                Assert.Equal("#7B68EE", execution.ThemeColor);
            }
        }

        // J25: a notification of a help request's answer opens the offline data with it, from Home and through the pick-up screen.
        [Fact]
        public void AHelpRequestNotificationShowsTheAnswer()
        {
            using (var program = TestProgram.Start())
            {
                var row = Pending.Failed(program);
                program.Do("run PendingHandovers[0].AskForHelpCommand");
                Issue8.Eventually(() => row.HasHelpRequest);
                Issue9.AnswerHelpRequest(program, row.Identifier, "Prices%20updated");
                program.Do("back", "wait HomeViewModel", "call OpenHelpRequest " + row.Identifier);
                Assert.Equal("Prices updated", program.WaitFor<OfflineDataViewModel>().PendingHandovers.Single().HelpRequestResponseComment);

                Issue9.AnswerHelpRequest(program, row.Identifier, "Use%20list%207");
                program.Do("open PickUpExecutionViewModel", "run TryShowHelpRequestCommand {\"IsHelpRequest\":\"True\"}");
                var screen = program.WaitFor<OfflineDataViewModel>();
                Issue8.Eventually(() => screen.PendingHandovers.Single().HelpRequestResponseComment == "Use list 7");
            }
        }

        // J31: a link without a server contact is refused; before sign-in it waits, is offered once after it and starts its workflow.
        [Fact]
        public void AWorkflowLinkWaitsForTheSignInAndStartsItsWorkflow()
        {
            const string link = "call $ILaunchFromExternalLinkService.LaunchWorkFlowLinkOrSaveForLaterExcecution flow://runworkflow?workflowID=a0000000-0000-0000-0000-000000000001";
            using (var program = TestProgram.Start())
            {
                program.Do(link, "wait");
                Issue9.Saw(program, "dialog: No Flow server connection");
                program.Do("set ServerAddress " + program.Address, "run TryConnectCommand", "wait EnterViewModel", link, "wait");
                Issue9.Saw(program, "dialog: No signed in");

                program.SignIn();
                program.Do("run ReloadMenusAndExecutionsCommand", "answer no", "answer Run");
                var execution = program.WaitFor<ExecutionViewModel>();
                Assert.Equal("Basic steps", execution.Title);
                Assert.Null(App.StartWorkflowLinkOrNull);
            }
        }

        // J31 error paths: signed in, a link with a bad workflowID or another host starts nothing; a good one starts its workflow at once.
        [Fact]
        public void OnlyALinkToAWorkflowStartsIt()
        {
            const string link = "call $ILaunchFromExternalLinkService.LaunchWorkFlowLinkOrSaveForLaterExcecution flow://";
            using (var program = TestProgram.Start())
            {
                var home = program.SignIn();
                program.Do(link + "runworkflow?workflowID=none", "wait", link + "elsewhere?workflowID=a0000000-0000-0000-0000-000000000001", "wait");
                Assert.Same(home, program.Host.Current);
                Assert.DoesNotContain("failed", program.Output.ToString());

                program.Do(link + "runworkflow?workflowID=a0000000-0000-0000-0000-000000000001&order=4711");
                Assert.Equal("Basic steps", program.WaitFor<ExecutionViewModel>().Title);
            }
        }

        // J32: back from the external app, its values go into the running workflow's launcher, also when the link names the workflow; a failed return says so.
        [Fact]
        public void ReturningFromTheExternalAppFillsItsControl()
        {
            const string back = "call $ILaunchFromExternalLinkService.LaunchWorkFlowLinkOrSaveForLaterExcecution flow://";
            using (var program = TestProgram.Start())
            {
                var step = program.OpenAllControlsAt(8);
                var launcher = (ExternalAppLauncherViewModel)step.Controls[5];
                program.Do("run CurrentStepOrNull.Controls[5].LaunchCommand", back + "ncflowsuccess?workflowID=a0000000-0000-0000-0000-000000000002&code=4711", "wait");
                Assert.True(launcher.IsSuccess);
                Assert.Equal("4711", launcher.Model.ExternalAppCallbackValues["code"]);
                Assert.Same(step, program.Step());

                program.Do("run CurrentStepOrNull.Controls[5].LaunchCommand", back + "ncflowfailed", "wait");
                Assert.False(launcher.IsSuccess);
                Assert.Empty(launcher.Model.ExternalAppCallbackValues);
            }
        }
    }
}
