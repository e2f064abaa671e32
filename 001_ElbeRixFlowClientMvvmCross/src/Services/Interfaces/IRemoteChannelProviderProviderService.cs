/*
 * Builds an IRemoteChannelProvider from the given IOpenIdTokenService.
 */
using ElbeRix.Framework.Communication;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface IRemoteChannelProviderProviderService
    {
        IRemoteChannelProvider CreateRemoteChannelProvider(IOpenIdTokenService openIdTokenService);
    }
}
