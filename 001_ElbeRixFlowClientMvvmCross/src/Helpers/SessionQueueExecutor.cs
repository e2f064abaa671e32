/*
 * Polls every 20 seconds and, when connected, runs the current session's pending actions in order
 * on a thread-pool task. A TransactionStatusChangeMessage is published before and after each
 * action. The run stops at the first action that says the workflow should not continue. If
 * anything ran, the main thread is asked to save the session state. The timer is one-shot, and the
 * task calls Start again at its end whether or not anything ran, unless TryPause cleared the timer
 * meanwhile. TryPause stops polling only when no run is in progress.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Plugins.Messenger;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.Runtime;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class SessionQueueExecutor
    {
        /// <summary>
        /// Invoked on every tick, so each run uses whatever session it returns at that moment; null
        /// skips the run.
        /// </summary>
        private Func<RuntimeSession> sessionFunc;
        private TaskBasedTimer timer;
        /// <summary>
        /// volatile so that TryPause, called on another thread, sees the value written by the
        /// worker task.
        /// </summary>
        private volatile bool isExecuting;
        /// <summary>
        /// 20 * 1000 = 20000 ms between the end of one run and the next tick.
        /// </summary>
        private const int MILLISECONDS = 20*1000;
        private IConnectivityService connectivityService;

        public SessionQueueExecutor(Func<RuntimeSession> sessionFunc)
        {
            this.sessionFunc = sessionFunc;
            connectivityService = Mvx.Resolve<IConnectivityService>();
        }

        public void Start()
        {
            // Cancels any earlier timer, so only one tick is pending at a time.
            if (timer != null)
                timer.Dispose();
            timer = new TaskBasedTimer(Callback, null, MILLISECONDS, -1);
        }

        public bool TryPause()
        {
            // Returns false while actions are running, and polling then continues unchanged.
            if (IsExecuting)
                return false;
            timer.Cancel();
            timer.Dispose();
            // Once the field is cleared, polling resumes only when Start is called again.
            timer = null;
            isExecuting = false;
            return true;
        }

        public bool IsExecuting
        {
            get { return isExecuting; }
        }

        protected void Callback(object state)
        {
            // Resolved on the timer's thread before the worker task starts; publishing happens
            // from the task.
            var messenger = Mvx.Resolve<IMvxMessenger>();
            Task.Run(() =>
                {
                    try
                    {
                        if (connectivityService.IsConnected())
                        {
                            RuntimeSession session = sessionFunc.Invoke();
                            var runAftermath = false;
                            if (session != null)
                            {
                                isExecuting = true;
                                // ToArray takes a snapshot, so actions that change the session's
                                // pending list while executing cannot disturb the loop.
                                foreach (var act in session.PendingActions().ToArray())
                                {
                                    // Actions in any other status are passed over, not retried.
                                    if (act.Status == PendingWorkflowActionStatus.Pending)
                                    {
                                        bool continueWorkflow;
                                        messenger.Publish(new TransactionStatusChangeMessage(this,
                                            act.Identifier));
                                        // A continueWorkflow of false ends this run; the remaining
                                        // pending actions wait for a later tick.
                                        act.Execute(out continueWorkflow);
                                        messenger.Publish(new TransactionStatusChangeMessage(this,
                                            act.Identifier));
                                        // Set only when an action actually executed, so idle ticks do
                                        // not save state.
                                        runAftermath = true;
                                        if (!continueWorkflow)
                                            break;
                                    }
                                }
                                if (runAftermath)
                                {
                                    // The save is only queued to the main thread; isExecuting is
                                    // cleared in the finally below without waiting for it.
                                    MvxSingleton<IMvxMainThreadDispatcher>.Instance.RequestMainThreadAction(() => App.Instance.SaveState(session));
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Cleared and re-armed even when an action throws. Re-arms after the work,
                        // including ticks spent offline or with no session, so the next tick is
                        // 20 s after this one ends; not after a TryPause that cleared the timer.
                        isExecuting = false;
                        if (timer != null)
                            Start();
                    }
                });
        }
    }
}
