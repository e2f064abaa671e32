/*
 * Runs an action on a thread-pool thread after a delay in milliseconds, without returning the
 * task, so the caller neither waits for it nor sees its exceptions.
 */
using System;
using System.Threading.Tasks;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class WaitingHelper
    {
        public static void DoWithDelay(int delay, Action toRun)
        {
            Task.Run(async () =>
            {
                await Task.Delay(delay);
                toRun.Invoke();
            });
        }
    }
}
