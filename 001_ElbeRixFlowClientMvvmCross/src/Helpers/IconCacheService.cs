/*
 * Fetches every missing icon at each requested size through the session's icon storage. All
 * fetches share one remote channel, created once per call. The session is read through the bus
 * given at construction on every call, not cached.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    using System.Collections.Generic;
    using System.Linq;
    using ElbeRix.Flow.Communication;
    using ElbeRix.Framework.Communication;

    public class IconCacheService
    {
        private RuntimeSessionExceptionHandlingBus SessionBus { get; }

        public IconCacheService(RuntimeSessionExceptionHandlingBus sessionBus)
        {
            SessionBus = sessionBus;
        }

        public void DownloadIconsIfNeeded(List<string> iconNames, IEnumerable<float> sizes)
        {
            // The session, flow session and flow client must all be available when this is called.
            var iconStorage = SessionBus.Session.FlowSession.FlowClient.ClientContext.IconStorage;
            IRemoteChannel remoteChannel = SessionBus.Session.FlowSession.FlowClient.CreateRemoteChannel();
            foreach (var size in sizes)
            {
                // Null or empty names are skipped. Existence is checked per size, so an icon
                // stored at one size is still fetched at another size it lacks.
                foreach (var iconName in iconNames.Where(iconName => !string.IsNullOrEmpty(iconName) && !iconStorage.Exists(iconName, size)))
                {
                    iconStorage.FetchIcon(iconName, remoteChannel, size);
                }
            }
        }
    }
}
