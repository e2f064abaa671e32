/*
 * Opens a link of a given LinkType, launches a list of external app URIs, and writes JSON to a
 * readable place.
 */
using System.Collections.Generic;
using ElbeRix.Flow.Engine.Runtime.UI;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface ILinkHandlingService
    {
        void HandleLink(string uri, LinkType type);

        void LaunchExternalUri(List<ExternalAppUri> uris);

        void SaveJsonToReadablePlace(string json);
    }
}
