using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ElbeRix.Flow.Client.MvvmCross;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Home;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Jobs
{
    /// <summary>Issue 9: the signed-in program and what the tests of the home, inbox and settings jobs share.</summary>
    internal static class Issue9
    {
        /// <summary>Signed in as anna on a new device: Home shown, the offline-workflows question answered unless asked not to.</summary>
        public static TestProgram SignedIn(bool answerAutoReloadQuestion = true)
        {
            var program = TestProgram.Start();
            program.Do("set ServerAddress " + program.Address.Substring("http://".Length), "run TryConnectCommand", "wait EnterViewModel",
                "set UserName anna", "run EnterCommand", "wait ExternalCredentialsViewModel",
                "set ExternalCredentialsDataSource[1].Password anna1", "set ExternalCredentialsDataSource[2].Password sap1", "run LoginCommand");
            program.WaitFor<HomeViewModel>();
            if (answerAutoReloadQuestion)
                program.Do("answer OK", "wait");
            return program;
        }

        public static void Saw(TestProgram program, string text) => Assert.True(program.Output.ToString().Contains(text), "no " + text + " in:\n" + program.Output);

        public static int Count(TestProgram program, string text) => Regex.Matches(program.Output.ToString(), Regex.Escape(text)).Count;

        public static void Until(Func<bool> condition)
        {
            var deadline = DateTime.Now + TestProgram.Patience;
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "timed out");
                Thread.Sleep(50);
            }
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
            using (var program = Issue9.SignedIn())
            {
                var home = (HomeViewModel)program.Host.Current;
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
            using (var program = Issue9.SignedIn())
            {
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
            using (var program = Issue9.SignedIn())
            {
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
            using (var program = Issue9.SignedIn())
            {
                var home = (HomeViewModel)program.Host.Current;
                var toggled = Guid.Empty;
                home.MenuToggled += (sender, e) => toggled = e.Value;
                program.Do("run ItemSelectedCommand Menu.Menus[0]", "wait");
                Assert.Equal(home.Menu.Menus[0].Identifier, toggled);
                Assert.Same(home, program.Host.Current);
            }
        }

        // J18, J22: the offline-workflows question turns automatic reloading off; "Open settings" shows it so.
        [Fact]
        public void TheAutoReloadQuestionOpensTheSettings()
        {
            using (var program = Issue9.SignedIn(answerAutoReloadQuestion: false))
            {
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
            using (var program = Issue9.SignedIn())
            {
                program.Do("run AboutSelectedCommand");
                var about = program.WaitFor<AboutViewModel>();
                Assert.Equal("Flow stand-in", about.ServerName);
                Assert.Equal("7.12.0.0", about.ServerVersion);
                program.Do("run CloseAboutCommand", "run LoadOfflineDataCommand");

                var offline = program.WaitFor<OfflineDataViewModel>();
                Assert.Equal(2, offline.SuitCases.Count);
                Assert.Equal(2, Issue9.Count(program, " (modal)"));
            }
        }

        // J21: expired offline data is offered for download after a reload; "No" is not asked again within five minutes.
        [Fact]
        public void ExpiredOfflineDataIsOfferedAndNoHoldsForAWhile()
        {
            using (var program = Issue9.SignedIn())
            {
                program.Do("run ReloadMenusAndExecutionsCommand", "answer yes");
                var offline = program.WaitFor<OfflineDataViewModel>();
                Issue9.Until(() => offline.SuitCases.All(s => s.LastSync.HasValue));

                program.Do("back", "run ReloadMenusAndExecutionsCommand", "answer no", "wait", "run ReloadMenusAndExecutionsCommand", "wait");
                Assert.Equal(2, Issue9.Count(program, "? Offline data expired"));
                Assert.IsType<HomeViewModel>(program.Host.Current);
            }
        }

        // J23: the branding logo is read from the server and handed to the view.
        [Fact]
        public void TheBrandingLogoIsHandedToTheView()
        {
            using (var program = Issue9.SignedIn())
            {
                program.Do("call GetLogoContent print false", "wait");
                Assert.Matches("callback: [1-9][0-9]* bytes", program.Output.ToString());
            }
        }

        // J25: a help-request notification opens the offline data, from Home and from the pick-up screen.
        [Fact]
        public void AHelpRequestNotificationOpensTheOfflineData()
        {
            using (var program = Issue9.SignedIn())
            {
                program.Do("call OpenHelpRequest 1");
                program.WaitFor<OfflineDataViewModel>();
                program.Do("back", "open PickUpExecutionViewModel", "run TryShowHelpRequestCommand {\"IsHelpRequest\":\"True\"}");
                program.WaitFor<OfflineDataViewModel>();
            }
        }

        // J31: a link without a server contact is refused; before sign-in it waits, and is offered once after it.
        [Fact]
        public void AWorkflowLinkWaitsForTheSignIn()
        {
            const string link = "call $ILaunchFromExternalLinkService.LaunchWorkFlowLinkOrSaveForLaterExcecution flow://runworkflow?workflowID=a0000000-0000-0000-0000-000000000001";
            using (var program = TestProgram.Start())
            {
                program.Do(link, "wait");
                Issue9.Saw(program, "dialog: No Flow server connection");
            }
            using (var program = Issue9.SignedIn())
            {
                program.Do("run LogoutMenuCommand", "answer yes");
                program.WaitFor<EnterViewModel>();
                program.Do(link, "wait");
                Issue9.Saw(program, "dialog: No signed in");
                Assert.NotNull(App.StartWorkflowLinkOrNull);

                program.Do("run EnterCommand", "wait ExternalCredentialsViewModel", "set ExternalCredentialsDataSource[1].Password anna1",
                    "set ExternalCredentialsDataSource[2].Password sap1", "run LoginCommand", "wait HomeViewModel", "run ReloadMenusAndExecutionsCommand", "answer no", "answer Abort", "wait");
                Issue9.Saw(program, "? Awaiting excecution");
                Assert.Null(App.StartWorkflowLinkOrNull);
            }
        }
    }
}
