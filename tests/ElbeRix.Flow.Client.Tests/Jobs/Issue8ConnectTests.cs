using System.Diagnostics;
using System.IO;
using System.Linq;
using ElbeRix.Flow.Client.MvvmCross;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Jobs
{
    // Issue 8: the start, and finding the server (J1-J6, J12, J57).
    [Collection("Program")]
    public class Issue8ConnectTests
    {
        // J1: the next start opens the screen the saved state leads to; a corrupt state is wiped and said so.
        [Fact]
        public void StartRestoresTheLastState()
        {
            using (var program = TestProgram.Start())
            {
                program.Do("set ServerAddress " + program.Address, "run TryConnectCommand");
                program.WaitFor<EnterViewModel>();
                program.Restart();
                program.SignIn();
                program.Restart();
                Assert.Equal("anna", program.WaitFor<HomeViewModel>().Login);

                File.WriteAllText(Path.Combine(program.DataFolder, "files", "State", "RuntimeClientState"), "{ no state");
                program.Restart();
                program.WaitFor<UnconnectedViewModel>();
                Issue8.Eventually(() => program.Printed("dialog: The state was corrupted").Any());
                program.Restart();
                program.WaitFor<UnconnectedViewModel>();
            }
        }

        // J2: each reason a connection fails for is shown, and the screen stays.
        [Fact]
        public void ConnectingShowsWhyItFailed()
        {
            using (var program = TestProgram.Start())
            {
                foreach (var address in new[] { "1234", "127.0.0.1:1", program.Address + "/nothing", "\"http://no host\"" })
                    program.Do("set ServerAddress " + address, "run TryConnectCommand", "wait");

                Assert.Single(program.Printed("network error: Invalid PIN Code"));
                Assert.Single(program.Printed("network error: Failed to contact the Flow Server."));
                Assert.Single(program.Printed("technical error: A problem has occurred on the server. (No route nothing/ServerInfo.)"));
                Assert.Single(program.Printed("technical error: Error. (Invalid URI"));
                Assert.IsType<UnconnectedViewModel>(program.Host.Current);
            }
        }

        // J3: a four-digit PIN is looked up at the PIN service; an unknown one says so and keeps the typed address.
        [Fact]
        public void PinCodeFindsTheServer()
        {
            using (var program = TestProgram.Start())
            {
                var unconnected = program.WaitFor<UnconnectedViewModel>();
                Issue8.Eventually(() => unconnected.IsConnectedToFlowCloud);
                foreach (var pin in new[] { "123", "12a4", "12345" })
                {
                    program.Do("set PinCode " + pin);
                    Assert.False(unconnected.EnterServerPinCodeCommand.CanExecute(null), pin);
                }

                program.Do("set ServerAddress typed.example", "set PinCode 9999", "run EnterServerPinCodeCommand", "wait");
                Assert.Single(program.Printed("technical error: No matching PIN code"));
                Assert.Equal("typed.example", unconnected.ServerAddress);

                program.Do("set PinCode 1234", "run EnterServerPinCodeCommand");
                Assert.Equal(program.Address, program.WaitFor<EnterViewModel>().Contact.FlowClient.ServerAddress);
            }
        }

        // J4: the scanned text is the address; a cancelled scan connects nowhere.
        [Fact]
        public void ScannedQrCodeConnects()
        {
            using (var program = TestProgram.Start())
            {
                program.Do("run ScanQrCodeCommand", "answer", "wait");
                Assert.IsType<UnconnectedViewModel>(program.Host.Current);

                program.Do("run ScanQrCodeCommand", "answer " + program.Address);
                Assert.Equal(program.Address, program.WaitFor<EnterViewModel>().Contact.FlowClient.ServerAddress);
            }
        }

        // J5: a server signed in to is offered again, also after a restart, once.
        [Fact]
        public void RecentServerIsOffered()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                program.Do("run LogoutMenuCommand", "answer yes", "wait EnterViewModel", "run DisconnectCommand");
                program.WaitFor<UnconnectedViewModel>();
                program.Restart();
                program.SignIn(App.Instance.ServerAddresses.Single().Url);

                var recent = App.Instance.ServerAddresses.Single();
                Assert.Equal(program.Address, recent.Url);
                Assert.Equal("Flow stand-in", recent.ServerName);
            }
        }

        // J6: a screen that gives up on the server hands its error to Unconnected, which shows it.
        [Fact]
        public void ErrorHandedInIsShown()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                program.Server.Dispose();
                program.Do("run LogoutMenuCommand", "answer yes");

                program.WaitFor<UnconnectedViewModel>();
                Issue8.Eventually(() => program.Printed("network error: Network error (The server could not be reached, function timed out)").Any());
            }
        }

        // J12: disconnecting forgets the server; the next start asks for one.
        [Fact]
        public void DisconnectForgetsTheServer()
        {
            using (var program = TestProgram.Start())
            {
                program.Do("set ServerAddress " + program.Address, "run TryConnectCommand", "wait EnterViewModel", "run DisconnectCommand");
                program.WaitFor<UnconnectedViewModel>();
                program.Restart();
                program.WaitFor<UnconnectedViewModel>();
            }
        }

        // J57: on an iPad a saved session opens the safe-area screen, which goes on to Home once loaded.
        [Fact]
        public void IPadStartPassesTheSafeAreaScreen()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                program.Host.Dispose();

                // App is made once per process, for the device the host names: an iPad is another process.
                var host = Path.Combine(System.AppContext.BaseDirectory, "ElbeRix.Flow.Host.dll");
                var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
                foreach (var argument in new[] { host, "--client-type", "iOS", "--data", program.DataFolder })
                    start.ArgumentList.Add(argument);
                using (var ipad = Process.Start(start))
                {
                    ipad.StandardInput.Write("wait IosEnsureSafeAreaViewModel\ncall Loaded\nwait HomeViewModel\nquit\n");
                    var output = ipad.StandardOutput.ReadToEnd();
                    ipad.WaitForExit();

                    var shown = output.Split('\n').Where(l => l.StartsWith("== ")).ToList();
                    Assert.Equal(new[] { "== IosEnsureSafeAreaViewModel", "== HomeViewModel" }, shown.Select(l => l.TrimEnd()).Distinct());
                }
            }
        }
    }
}
