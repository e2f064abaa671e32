/*
 * Returns the current location, or null, within a timeout given in milliseconds, and reports
 * whether the service is running.
 */
using System.Threading.Tasks;
using Cirrious.MvvmCross.Plugins.Location;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface ILocationService
    {
        Task<MvxGeoLocation> GetCurrentLocationOrNull(int timeoutMilliseconds);

        bool IsRunning { get; }
    }
}
