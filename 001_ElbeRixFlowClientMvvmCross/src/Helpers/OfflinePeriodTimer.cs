/*
 * Runs a check every ten minutes while started.
 * When the device is connected and the top view's view model is the home screen's, it asks that
 * view model to check suitcases on the main thread. Each tick is a one-shot TaskBasedTimer, and
 * the callback re-arms the timer by calling Start. The isRunning flag makes repeated Start or Stop
 * calls do nothing.
 */
using System;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class OfflinePeriodTimer
    {
        private TaskBasedTimer timer;
        /// <summary>
        /// 10 * 60 * 1000 = 600000 ms until each tick.
        /// </summary>
        private const int Milliseconds = 10*60*1000; //10 min

        private readonly ISyncSettingsService syncService;
        private readonly IConnectivityService connectivityService;
        private readonly ITopActivityViewConverter topActivityViewConverter;

        /// <summary>
        /// True while a tick is armed. It is cleared at the start of Callback so that the Start at
        /// its end is not ignored.
        /// </summary>
        private bool isRunning;

        public OfflinePeriodTimer()
        {
            syncService = Mvx.Resolve<ISyncSettingsService>();
            connectivityService = Mvx.Resolve<IConnectivityService>();
            topActivityViewConverter = Mvx.Resolve<ITopActivityViewConverter>();
        }

        public void Start()
        {
            if (isRunning)
                return;
            // Disposing cancels any pending delay, so an older timer cannot fire alongside the new
            // one.
            timer?.Dispose();
            // The -1 period is passed on, but TaskBasedTimer fires only once, so repetition comes
            // from Callback calling Start.
            timer = new TaskBasedTimer(Callback, null, Milliseconds, -1);
            // Runs on every start, including the re-arm from Callback, which happens right after
            // the tick's work is queued.
            syncService.ResetLastTimeAsked();
            isRunning = true;
        }

        public void Stop()
        {
            if (!isRunning)
                return;
            timer?.Dispose();
            isRunning = false;
        }

        protected void Callback(object state)
        {
            // Must come before the Start below, or its isRunning guard would return without
            // re-arming.
            isRunning = false;
            // The work runs on a thread-pool task, and Callback does not wait for it.
            Task.Run(() =>
                {
                    if (connectivityService.IsConnected())
                    {
                        // Any other view model on top skips the check for this tick.
                        var homeViewModel = topActivityViewConverter.GetTopActivityView().ViewModel as HomeViewModel;
                        if (homeViewModel != null)
                        {
                            // CheckSuitcases is awaited inside the main-thread action, so the
                            // thread-pool task does not wait for it to finish.
                            MvxSingleton<IMvxMainThreadDispatcher>.Instance.RequestMainThreadAction(async () =>
                                                                                                    {
                                                                                                        await
                                                                                                            homeViewModel
                                                                                                                .CheckSuitcases
                                                                                                                ();
                                                                                                    });
                        }
                    }
                });
            // Re-arms immediately, so the next tick comes ten minutes after this one fired,
            // however long the queued work takes.
            Start();
        }
    }
}
