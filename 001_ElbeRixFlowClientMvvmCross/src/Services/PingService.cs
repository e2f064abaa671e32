using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeRix.Flow.Client.MvvmCross.Services
{
  public class PingService : IPingService
  {
    public PingService()
    {
      connectivityService = Mvx.Resolve<IConnectivityService>();
    }

    public void StartPingTimer(LoggedInViewModelBase loggedInViewModelBase)
    {
      // Pinging is skipped entirely for servers older than 6.12.
      var version = App.Instance.State.ServerContact.ServerInfo.NcAssemblyVersion;
      if (version.Major < 6 || (version.Major == 6 && version.Minor < 12))
      {
        return;
      }

      this.loggedInViewModelBase = loggedInViewModelBase;

      // A second call while running only swaps the view model that receives sign-out notices; it
      // does not start a second loop.
      if (!this.isRunning)
      {
        this.isRunning = true;
        this.tokenSource = new CancellationTokenSource();
        // Each loop keeps its own token, so a loop stopped and replaced by a quick restart ends
        // instead of running beside the new one.
        var token = this.tokenSource.Token;

        Task.Run(async () =>
        {
          while (this.isRunning && !token.IsCancellationRequested)
          {
            try
            {
              ActuallyPingServer();
              // One ping every 20 seconds; cancelling the token ends the wait early so
              // StopPingTimer takes effect at once instead of after the delay.
              await Task.Delay(20000, token);
            }
            catch
            {
              //NOOP
            }
          }
        });
      }
    }

    public void StopPingTimer()
    {
      this.isRunning = false;
      this.tokenSource?.Cancel();
      this.loggedInViewModelBase = null;
    }

    void ActuallyPingServer()
    {
      try
      {
        // Guards against overlapping pings when a previous call is still in progress.
        if (!this.isActuallyPinging)
        {
          this.isActuallyPinging = true;

          if (this.connectivityService.IsConnected())
          {
            App.Instance.State.RuntimeSession.PingServer();
          }
        }
      }
      catch (FlowClientUserMessageException ex)
      {
        var vm = this.loggedInViewModelBase;
        // An invalid session stops pinging and signs the user out; an inactive one only flags the
        // view model, on the main thread because it drives UI.
        if (ex.IsInvalidSittingError)
        {
          this.StopPingTimer();
          vm?.ThrowMeOut();
        }
        else if (ex.IsInactiveSittingError)
        {
          // vm is captured before this point and is null if the timer was stopped meanwhile; then
          // no view model is told.
          if (vm != null)
            MvxSingleton<IMvxMainThreadDispatcher>.Instance.RequestMainThreadAction(() => vm.InvalidSitting = true);
        }
      }
      catch
      {
        //NOOP
      }
      finally
      {
        this.isActuallyPinging = false;
      }
    }

    bool isRunning;
    bool isActuallyPinging;
    CancellationTokenSource tokenSource;

    LoggedInViewModelBase loggedInViewModelBase;
    readonly IConnectivityService connectivityService;
  }
}
