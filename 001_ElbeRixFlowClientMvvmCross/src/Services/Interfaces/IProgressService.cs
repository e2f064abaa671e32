/*
 * Waits on a task, passing through any result, and can hide the progress display.
 */
using System.Threading.Tasks;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface IProgressService
    {
        Task WaitFor(Task task);

        Task<T> WaitFor<T>(Task<T> task);

        void Hide();
    }
}
