/*
 * Adapts the connectivity and sync-settings services to IConnectivityStatusProvider, and each
 * method forwards one call. Both services are resolved from the MvvmCross container once, in the
 * constructor, so they must be registered before the provider is created.
 */
using Cirrious.CrossCore;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    internal class ConnectivityStatusProvider : IConnectivityStatusProvider
    {
        private readonly IConnectivityService connectivityService;
        private readonly ISyncSettingsService syncSettingsService;

        public ConnectivityStatusProvider()
        {
            connectivityService = Mvx.Resolve<IConnectivityService>();
            syncSettingsService = Mvx.Resolve<ISyncSettingsService>();
        }

        public bool IsMetered()
        {
            // Any state in which IsWifi reports false counts as metered, so with the shown code
            // being offline also returns true here.
            return !connectivityService.IsWifi();
        }

        public bool IsOnline()
        {
            return connectivityService.IsConnected();
        }

        public bool ShouldUpdateAutomatically()
        {
            return syncSettingsService.ShouldUpdateAutomatically();
        }
    }
}
