/*
 * Starts a ping timer for a logged-in view model and stops it.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface IPingService
    {
        void StartPingTimer(ViewModels.LoggedInViewModelBase loggedInViewModelBase);

        void StopPingTimer();
    }
}
