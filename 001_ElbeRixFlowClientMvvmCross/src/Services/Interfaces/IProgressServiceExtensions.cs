/*
 * Lets a synchronous delegate run under the progress service: Task.Run moves it to the thread
 * pool, and the resulting task is passed to the service's task-based WaitFor.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    using System;
    using System.Threading.Tasks;

    internal static class IProgressServiceExtensions
    {
        public static async Task WaitFor(this IProgressService self, Action action)
        {
            await self.WaitFor(Task.Run(action)).ConfigureAwait(false);
        }

        public static async Task<T> WaitFor<T>(this IProgressService self, Func<T> func)
        {
            return await self.WaitFor(Task.Run(func)).ConfigureAwait(false);
        }
    }
}
