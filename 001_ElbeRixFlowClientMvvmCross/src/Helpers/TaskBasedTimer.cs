/*
 * One-shot timer built on Task.Delay: after dueTime milliseconds it calls the callback with the
 * state on a thread-pool thread, unless cancelled first. The class is itself the
 * CancellationTokenSource whose token the delay watches, so Dispose, which only cancels, stops a
 * pending callback. The period argument is never used.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    internal sealed class TaskBasedTimer: CancellationTokenSource, IDisposable
    {
        internal TaskBasedTimer(TimerCallback callback, object state, int dueTime, int period)
        {
            Task.Delay(dueTime, Token).ContinueWith((t, s) =>
                {
                    var tuple = (Tuple<TimerCallback, object>)s;
                    tuple.Item1(tuple.Item2);
                },
                Tuple.Create(callback, state), CancellationToken.None,
                TaskContinuationOptions.ExecuteSynchronously |
                TaskContinuationOptions.OnlyOnRanToCompletion,
                TaskScheduler.Default);
        }

        /// <summary>
        /// Hides the base Dispose and only cancels. Because the class re-declares IDisposable,
        /// calls through that interface reach this method too.
        /// </summary>
        public void Dispose()
        {
            Cancel();
        }
    }
}
