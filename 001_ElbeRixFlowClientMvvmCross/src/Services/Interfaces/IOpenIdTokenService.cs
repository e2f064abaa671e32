/*
 * Stores OpenID authentication info and reads it back. The token getters expose the access,
 * bearer, refresh and identity tokens, the boolean checks report what is present, and the OrNull
 * getters return null when nothing is saved.
 */
using ElbeRix.Flow.Communication.DC.Administration;
using ElbeRix.Flow.Communication.DC.Authentication;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface IOpenIdTokenService
    {
        SharedOpenIdAuthenticationInfo GetFlowTokenOrNull();

        bool IsOpenIdAuthenticated();

        bool HasValidAccessToken();

        bool HasRefreshToken();

        string GetAccessToken();

        string GetBearerToken();

        string GetRefreshToken();

        string GetIdentityToken();

        SharedUltimateOpenIdConfiguration GetConfigurationOrNull();

        void SaveAuthenticationInfo(SharedOpenIdAuthenticationInfo authenticationInfo);

        void RefreshOpenId();
    }
}
