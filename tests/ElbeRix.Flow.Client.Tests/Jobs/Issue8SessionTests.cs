using System;
using System.Linq;
using System.Net;
using System.Threading;
using ElbeRix.Flow.Client.MvvmCross;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.ExternalCredentials;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Jobs
{
    // Issue 8: signing in, the sitting and signing out (J7-J11, J26-J30, J58, J59).
    [Collection("Program")]
    public class Issue8SessionTests
    {
        static Guid Sitting => App.Instance.State.Session.FlowSession.SharedSession.SittingKey;

        // J7: the Flow password is asked on the credentials screen; a wrong one shows the server's message as the user's error.
        [Fact]
        public void SignInWithPassword()
        {
            using (var program = TestProgram.Start())
            {
                program.Do("set ServerAddress " + program.Address, "run TryConnectCommand");
                Assert.False(program.WaitFor<EnterViewModel>().HasMDMConfiguration);
                program.Do("set UserName ben", "run EnterCommand", "wait ExternalCredentialsViewModel");
                var credentials = program.WaitFor<ExternalCredentialsViewModel>();
                Assert.Equal(2, credentials.ExternalCredentialsDataSource.Count);
                Assert.False(credentials.LoginCommand.CanExecute(null));

                program.Do("set ExternalCredentialsDataSource[1].Password wrong", "run LoginCommand", "wait");
                Assert.Single(program.Printed("error: Wrong user name or password."));
                program.Do("set ExternalCredentialsDataSource[1].Password ben1", "run LoginCommand");
                Assert.Equal("Ben Cole", program.WaitFor<HomeViewModel>().UserName);
            }
        }

        // J8: another system's password is asked too; a wrong one is refused, Cancel goes back.
        [Fact]
        public void SignInWithOtherSystemsCredentials()
        {
            using (var program = TestProgram.Start())
            {
                program.Do("set ServerAddress " + program.Address, "run TryConnectCommand", "wait EnterViewModel");
                program.Do("set UserName anna", "run EnterCommand", "wait ExternalCredentialsViewModel");
                var rows = program.WaitFor<ExternalCredentialsViewModel>().ExternalCredentialsDataSource;
                Assert.Equal("SAP", Assert.IsType<ExternalCredentialViewModel>(rows[2]).Domain);
                program.Do("set ExternalCredentialsDataSource[1].Password anna1", "set ExternalCredentialsDataSource[2].Password sap0", "run LoginCommand", "wait");
                Assert.Single(program.Printed("error: Wrong password for SAP."));
                program.Do("run CancelCommand");
                program.WaitFor<EnterViewModel>();

                Assert.Equal("anna", program.SignIn().Login);
            }
        }

        // J9: OpenID sign-in, then the other systems' passwords; a refused sign-in is shown and stays.
        [Fact]
        public void SignInWithOpenId()
        {
            using (var program = TestProgram.Start())
            {
                program.Do("set ServerAddress " + program.Address, "run TryConnectCommand", "wait EnterViewModel");
                program.Do("run LoginWithOpenIdCommand", "answer anna wrong");
                Issue8.Eventually(() => program.Printed("dialog: OpenID: Wrong user name or password.").Length > 0);
                Assert.Single(program.Printed("dialog: OpenID: Wrong user name or password."));

                program.Do("run LoginWithOpenIdCommand", "answer anna@example.com anna1", "wait ExternalCredentialsViewModel");
                Assert.True(program.WaitFor<ExternalCredentialsViewModel>().UseOpenId);
                program.Do("set ExternalCredentialsDataSource[1].Password sap1", "run LoginCommand");
                Assert.Equal("anna", program.WaitFor<HomeViewModel>().Login);
                Assert.NotNull(App.Instance.State.Session.FlowSession.OpenIdAuthenticationInfo.AccessToken);
            }
        }

        // J10: a 6.11 server with Azure AD: the directory sign-in, then the other systems' passwords (an empty one cancels).
        [Fact]
        public void SignInWithAzureAdOnAnOlderServer()
        {
            using (var server = Issue8.ServerWith(data =>
            {
                data["ServerInfo"]["NcAssemblyVersion"] = JObject.FromObject(new { Major = 6, Minor = 11, Build = 0, Revision = 0 });
                data["ServerInfo"]["AzureClientId"] = "flow-client";
                data["ServerInfo"]["AzureTenant"] = "example";
                data["LoginOptions"]["OpenIdConfiguration"] = null;
            }))
            using (var program = TestProgram.Start())
            {
                program.Do("set ServerAddress " + server.Address, "run TryConnectCommand", "wait EnterViewModel");
                program.Do("run EnterAzureADAuthenticatedCommand", "answer anna@example.com anna1", "answer", "wait");
                Assert.Single(program.Printed("? password for SAP\\anna.sap"));
                Assert.IsType<EnterViewModel>(program.Host.Current);

                program.Do("run EnterAzureADAuthenticatedCommand", "answer anna@example.com anna1", "answer sap1");
                Assert.Equal("anna", program.WaitFor<HomeViewModel>().Login);
                Assert.Empty(program.Printed("dialog: Active Directory"));
            }
        }

        // J11: a sitting key from the directory sign-in continues that sitting; an unknown one is refused.
        [Fact]
        public void RestoreFromSittingKey()
        {
            using (var program = TestProgram.Start())
            {
                var sitting = Issue8.SignInElsewhere(program.Address);
                program.Do("set ServerAddress " + program.Address, "run TryConnectCommand", "wait EnterViewModel");
                program.Do("run EnterADAuthenticatedCommand \"" + Guid.NewGuid() + "\"", "wait");
                Assert.Single(program.Printed("technical error: Your session has ended."));

                program.Do("run EnterADAuthenticatedCommand \"" + sitting + "\"");
                Assert.Equal("anna", program.WaitFor<HomeViewModel>().Login);
                Assert.Equal(sitting, Sitting);
            }
        }

        // J26: log out asks first; then the sitting ends on the server and the next start asks who signs in.
        [Fact]
        public void LogOutEndsTheSitting()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                var sitting = Sitting;
                program.Do("run LogoutMenuCommand", "answer Cancel", "wait");
                Assert.IsType<HomeViewModel>(program.Host.Current);

                program.Do("run LogoutMenuCommand", "answer yes", "wait EnterViewModel", "wait");
                Assert.Equal(HttpStatusCode.Unauthorized, Issue8.Ping(program.Address, sitting));
                program.Restart();
                program.WaitFor<EnterViewModel>();
            }
        }

        // J27: a sitting taken over on another device is taken back here when the user continues.
        [Fact]
        public void TakenOverSittingIsTakenBack()
        {
            using (var program = TestProgram.Start())
            {
                var home = program.SignIn();
                var elsewhere = Issue8.SignInElsewhere(program.Address);
                program.Do("run ReloadMenusAndExecutionsCommand", "answer Continue here");

                Issue8.Eventually(() => Issue8.Ping(program.Address, elsewhere) == HttpStatusCode.Conflict);
                Assert.Equal(HttpStatusCode.OK, Issue8.Ping(program.Address, Sitting));
                Assert.False(home.InvalidSitting);
            }
        }

        // J27 error path: a take-back that cannot reach the server says so, and the next report of the takeover asks again.
        [Fact]
        public void AFailedTakeBackSaysSoAndIsOfferedAgain()
        {
            using (var program = TestProgram.Start())
            {
                var home = program.SignIn();
                Issue8.SignInElsewhere(program.Address);
                program.Do("run ReloadMenusAndExecutionsCommand");
                Issue9.Saw(program, "Continue here");
                program.Server.Dispose();
                program.Do("answer Continue here");
                Issue9.Saw(program, "network error: The Flow server could not be reached.");
                Assert.False(home.InvalidSitting);
            }
        }

        // J27 with an execution picked up from a notification: taking the sitting back reopens it (S3).
        [Fact]
        public void TakingBackReopensThePickedUpExecution()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                program.Do("run SettingsSelectedCommand", "set PromptOfflineDataRefresh false", "run CloseSettingsCommand", "wait HomeViewModel");
                program.Do("call StartWorkflowFromNotification c0000000-0000-0000-0000-000000000001 \"#4A90D9\"", "wait ExecutionViewModel", "back", "wait HomeViewModel");
                Issue8.SignInElsewhere(program.Address);
                program.Do("run ReloadMenusAndExecutionsCommand", "answer Continue here");

                program.WaitFor<ExecutionViewModel>();
                Assert.Empty(program.Printed("unhandled"));
            }
        }

        // J28: a sitting ended on the server signs the user out to Enter, at the next call or the next ping.
        [Fact]
        public void EndedSittingSignsOut()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                Issue8.EndSitting(program.Address, Sitting);
                program.Do("run ReloadMenusAndExecutionsCommand");
                program.WaitFor<EnterViewModel>();

                program.SignIn();
                Issue8.EndSitting(program.Address, Sitting);
                program.Restart();
                program.WaitFor<EnterViewModel>();
                program.Do("wait");
                Assert.IsType<EnterViewModel>(program.Host.Current);
                Assert.Empty(program.Printed("network error"));
                program.Restart();
                program.WaitFor<EnterViewModel>();
            }
        }

        // J29: the platform's device token is registered with the server in the background.
        [Fact]
        public void DeviceRegistersForPushNotifications()
        {
            using (var program = TestProgram.Start())
            {
                var home = program.SignIn();
                Assert.False(home.IsRegisteredForPushNotifications);
                program.Do("call RegisterForPushNotifications device-token-1");
                Issue8.Eventually(() => home.IsRegisteredForPushNotifications);
            }
        }

        // J30: the ping of a signed-in screen finds the sitting taken over (on a 7.0 server too); Log out then signs out.
        [Fact]
        public void PingFindsTheSittingTakenOver()
        {
            using (var server = Issue8.ServerWith(data => data["ServerInfo"]["NcAssemblyVersion"] = JObject.FromObject(new { Major = 7, Minor = 0, Build = 0, Revision = 0 })))
            using (var program = TestProgram.Start())
            {
                program.SignIn(server.Address);
                Issue8.SignInElsewhere(server.Address);
                program.Restart();
                program.WaitFor<HomeViewModel>();
                program.Do("answer Log out", "answer yes");

                program.WaitFor<EnterViewModel>();
                Assert.Single(program.Printed("? You have signed in on another device."));
            }
        }

        // J58: a device management configuration shows on the Enter screen and takes away log out.
        [Fact]
        public void MdmConfigurationDisablesLogOut()
        {
            using (var program = TestProgram.Start("--mdm", "http://flow.example,anna"))
            {
                program.Do("set ServerAddress " + program.Address, "run TryConnectCommand");
                Assert.True(program.WaitFor<EnterViewModel>().HasMDMConfiguration);
                var home = program.SignIn();
                Assert.True(home.HaveMdmConfiguration);
                program.Do("run LogoutMenuCommand");
                Assert.Single(program.Printed("LogoutMenuCommand is disabled"));
            }
        }

        // J59: once signed in with OpenID, server calls carry the access token, refreshed when it has expired, also after a restart.
        [Fact]
        public void OpenIdBearerTokenIsRefreshed()
        {
            using (var server = Issue8.ServerWith(data => data["AccessTokenMinutes"] = 0.05))
            using (var program = TestProgram.Start())
            {
                program.Do("set ServerAddress " + server.Address, "run TryConnectCommand", "wait EnterViewModel");
                program.Do("run LoginWithOpenIdCommand", "answer ben ben1");
                program.WaitFor<HomeViewModel>();
                var tokens = App.Instance.State.Session.FlowSession.OpenIdAuthenticationInfo;
                while (DateTime.Now <= tokens.AccessTokenExpiration)
                    Thread.Sleep(100);

                program.Do("run ReloadMenusAndExecutionsCommand", "wait");
                Assert.NotEqual(tokens.AccessToken, App.Instance.State.Session.FlowSession.OpenIdAuthenticationInfo.AccessToken);
                program.Restart();
                program.WaitFor<HomeViewModel>();
                program.Do("run ReloadMenusAndExecutionsCommand", "wait");
                Assert.DoesNotContain("error:", program.Output.ToString());
            }
        }
    }
}
