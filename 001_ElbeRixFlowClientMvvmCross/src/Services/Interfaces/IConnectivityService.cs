/*
 * Synchronous Wi-Fi and connection checks, plus an asynchronous reachability test for a host that
 * can be cancelled through an optional token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface IConnectivityService
    {
        bool IsWifi();

        bool IsConnected();

        Task<bool> GetHostReachableAsync(string host, CancellationToken token = default(CancellationToken));
    }
}
