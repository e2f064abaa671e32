using System;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using ElbeRix.Flow.Client.MvvmCross;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Jobs
{
    /// <summary>Issue 10: offline data packages (J41-J43), leaving the offline screen (J50), the expiry timer (J52).</summary>
    [Collection("Program")]
    public class Issue10OfflineDataTests
    {
        // J41: a download shows its progress and sync time, and the state saved after it keeps it over a restart.
        [Fact]
        public void DownloadingAPackageShowsItsSyncTimeAndKeepsItOverARestart()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                program.Do("run LoadOfflineDataCommand");
                var screen = program.WaitFor<OfflineDataViewModel>();
                program.Do("run ItemSelectedCommand SuitCases[0]");
                var row = screen.SuitCases[0];
                Issue8.Eventually(() => row.LastSync.HasValue && !screen.IsSynchronizing);

                Assert.Equal(1, row.TotalDownloadCount);
                Assert.StartsWith("Today, ", row.SyncInfo);
                Assert.False(row.DownloadFailed);

                program.Restart();
                program.WaitFor<HomeViewModel>();
                program.Do("run LoadOfflineDataCommand");
                Assert.Equal(row.LastSync, program.WaitFor<OfflineDataViewModel>().SuitCases[0].LastSync);
            }
        }

        // J41 error paths: the sitting taken on another device (lock failure) marks it invalid; an unreachable server is a technical error.
        [Fact]
        public void AFailedDownloadSaysSoOnTheRow()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                program.Do("run LoadOfflineDataCommand");
                var screen = program.WaitFor<OfflineDataViewModel>();
                Issue8.SignInElsewhere(program.Address);
                program.Do("run ItemSelectedCommand SuitCases[0]");
                Issue8.Eventually(() => screen.SuitCases[0].DownloadFailed && screen.InvalidSitting);
                Assert.Equal("Could not download", screen.SuitCases[0].SyncInfo);
                Assert.Null(screen.SuitCases[0].LastSync);

                program.Server.Dispose();
                program.Do("run ItemSelectedCommand SuitCases[1]");
                Issue8.Eventually(() => screen.SuitCases[1].DownloadFailed && !screen.IsSynchronizing);
                program.Do("wait");
                Assert.Contains("technical error: Offline download failed: ServerNotReachable", program.Output.ToString());
            }
        }

        // J41 error path: a package that a paused workflow uses is not downloaded; the screen says so on opening and on the tap.
        [Fact]
        public void APackageInUseByAPausedWorkflowIsNotDownloaded()
        {
            using (var program = TestProgram.Start())
            {
                Pending.SignIn(program);
                program.Do("run ItemSelectedCommand " + Pending.OfflineWorkflow);
                var execution = program.WaitFor<ExecutionViewModel>();
                Issue8.Eventually(() => !execution.IsBusy && execution.CurrentStepOrNull != null);
                var count = execution.CurrentStepOrNull;
                program.Do("wait");
                program.Do(Pending.Count[0]);
                program.Do("run CurrentStepOrNull.SelectExitCommand CurrentStepOrNull.Exits[0]");
                Issue8.Eventually(() => !execution.IsBusy && execution.CurrentStepOrNull != count);
                program.Do("run @BackCurrentExecutionCommand", "wait HomeViewModel", "run LoadOfflineDataCommand");
                var screen = program.WaitFor<OfflineDataViewModel>();
                program.Do("run ItemSelectedCommand SuitCases[0]", "wait");

                Assert.Equal(2, program.Printed("dialog: Offline data in use: A workflow using this data is in progress.").Length);
                Assert.False(screen.IsSynchronizing);
                Assert.Null(screen.SuitCases[0].LastSync);
            }
        }

        // J41: packages downloaded side by side are kept over a restart, also when the last one to end is cancelled.
        [Fact]
        public void APackageDownloadedBesideACancelledOneIsKept()
        {
            using (var server = Issue8.ServerWith(data => data["Suitcases"][1]["Workflows"] = new JArray(Enumerable.Repeat(data["Suitcases"][1]["Workflows"][0], 1000))))
            using (var program = TestProgram.Start())
            {
                program.SignIn(server.Address);
                program.Do("run LoadOfflineDataCommand");
                var screen = program.WaitFor<OfflineDataViewModel>();
                // Heard after the screen has handled the same message.
                var ended = 0;
                Mvx.Resolve<IMvxMessenger>().Subscribe<SuitcaseStatusChangedMessage>(m => Interlocked.Increment(ref ended), MvxReference.Strong);
                program.Do("run ItemSelectedCommand SuitCases[1]");
                Issue8.Eventually(() => screen.SuitCases[1].CurrentDownloadCount > 0);
                program.Do("run ItemSelectedCommand SuitCases[0]");
                Issue8.Eventually(() => screen.SuitCases[0].LastSync.HasValue);
                Assert.True(screen.SuitCases[1].IsSyncronizing);
                program.Do("run SuitCases[1].CancelDownloadCommand");
                Issue8.Eventually(() => ended == 2);

                program.Restart();
                program.WaitFor<HomeViewModel>();
                program.Do("run LoadOfflineDataCommand");
                Assert.Equal(screen.SuitCases[0].LastSync, program.WaitFor<OfflineDataViewModel>().SuitCases[0].LastSync);
            }
        }

        // J42: opened to reload, the screen downloads every package never synced or expired, and only those.
        [Fact]
        public void ReloadingDownloadsThePackagesNeverSyncedOrExpired()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                program.Do("call CheckSuitcases", "answer yes");
                var screen = program.WaitFor<OfflineDataViewModel>();
                Issue8.Eventually(() => screen.SuitCases.All(s => s.LastSync.HasValue) && !screen.IsSynchronizing);
                var first = screen.SuitCases.Select(s => s.LastSync).ToList();
                Assert.False(screen.SuitCases[0].IsExpired);
                Assert.True(screen.SuitCases[1].IsExpired);

                program.Do("back", "wait HomeViewModel", "call CheckSuitcases", "answer yes");
                Issue8.Eventually(() => program.Host.Current is OfflineDataViewModel again && again != screen
                    && again.SuitCases[1].LastSync > first[1] && !again.IsSynchronizing);
                Assert.Equal(first[0], ((OfflineDataViewModel)program.Host.Current).SuitCases[0].LastSync);
            }
        }

        // J43: a cancelled download frees the screen at once (S7) and keeps the package's last sync.
        [Fact]
        public void CancellingADownloadFreesTheScreenAndKeepsTheLastSync()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                program.Do("run LoadOfflineDataCommand");
                var screen = program.WaitFor<OfflineDataViewModel>();
                var row = screen.SuitCases[0];
                using (Offline.HoldServer(program))
                {
                    program.Do("run ItemSelectedCommand SuitCases[0]", "run SuitCases[0].CancelDownloadCommand");
                    Assert.False(row.IsSyncronizing);
                    Assert.False(screen.IsSynchronizing);
                    Assert.True(screen.WorkflowsCommand.CanExecute(null));
                }
                Issue8.Eventually(() => row.TotalDownloadCount == 1 && !row.IsSyncronizing && !screen.IsSynchronizing);
                Assert.Null(row.LastSync);
                Assert.Null(row.SyncInfo);
            }
        }

        // J50: Back is disabled while a package downloads; afterwards Home hears that packages were updated, and still warns of the one never synced.
        [Fact]
        public void LeavingTheOfflineScreenTellsHomeOfTheUpdatedPackages()
        {
            using (var program = TestProgram.Start())
            {
                var home = program.SignIn();
                var homeRaised = Issue12.Raised(home.StatusViewModel);
                program.Do("run LoadOfflineDataCommand");
                var screen = program.WaitFor<OfflineDataViewModel>();
                var screenRaised = Issue12.Raised(screen.StatusViewModel);
                using (Offline.HoldServer(program))
                {
                    program.Do("run ItemSelectedCommand SuitCases[0]", "run WorkflowsCommand");
                    Assert.Same(screen, program.Host.Current);
                }
                Issue8.Eventually(() => screen.SuitCases[0].LastSync.HasValue && !screen.IsSynchronizing);

                program.Do("run WorkflowsCommand");
                Assert.Same(home, program.WaitFor<HomeViewModel>());
                Assert.True(home.HasUpdatedSuitcases);
                Assert.True(home.SuitcaseWarning);
                Assert.False(home.NoWarning);
                // Bound headers hear of the arrow that the download hid, and of Home's refreshed texts.
                Issue8.Eventually(() => screenRaised.Contains("ShowArrow") && homeRaised.Contains("UserName") && homeRaised.Contains("OfflineDataText"));
            }
        }

        // J52: the ten-minute tick on Home, online, asks to download the expired packages.
        [Fact]
        public void TheOfflineTimerAsksToDownloadExpiredPackages()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                program.Do("call StartOfflineTimer");
                Offline.Tick(App.Instance.OfflinePeriodTimer);
                program.Do("answer yes");
                var screen = program.WaitFor<OfflineDataViewModel>();
                Issue8.Eventually(() => screen.SuitCases.All(s => s.LastSync.HasValue));
                Assert.Contains("? Offline data expired", program.Output.ToString());
            }
        }
    }

    /// <summary>What the issue-10 tests share: a timer's tick, a busy server.</summary>
    static class Offline
    {
        /// <summary>The timer's time has come: its callback runs now (App's offline timer or transaction sender).</summary>
        public static void Tick(object timer)
        {
            timer.GetType().GetMethod("Callback", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(timer, new object[] { null });
        }

        /// <summary>
        /// The server is busy until disposed: it answers one request at a time, and this one's body
        /// never comes; held once a request to it goes unanswered.
        /// </summary>
        public static IDisposable HoldServer(TestProgram program)
        {
            var client = new TcpClient("127.0.0.1", new Uri(program.Address).Port);
            var head = Encoding.ASCII.GetBytes("POST /Ping HTTP/1.1\r\nHost: 127.0.0.1\r\nContent-Length: 10\r\n\r\n");
            client.GetStream().Write(head, 0, head.Length);
            using (var probe = new HttpClient { Timeout = TimeSpan.FromSeconds(1) })
                Issue8.Eventually(() => !probe.GetAsync(program.Address + "/ServerInfo").ContinueWith(t => t.Status == TaskStatus.RanToCompletion).Result);
            return client;
        }
    }
}
