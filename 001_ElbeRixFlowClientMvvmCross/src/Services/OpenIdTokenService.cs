/*
 * Reads and renews the OpenID tokens held in the app's runtime session, using App.Instance.State
 * as the only shared state. The query methods check for a runtime session and its authentication
 * info before reading, and the string getters return an empty string instead of null.
 * RefreshOpenId ties them together: under a lock it checks the access token's expiry, then either
 * redeems the refresh token or starts a new authentication, and hands the result to
 * SaveAuthenticationInfo.
 */
using System;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Communication.DC.Administration;
using ElbeRix.Flow.Communication.DC.Authentication;

namespace ElbeRix.Flow.Client.MvvmCross.Services
{
  public class OpenIdTokenService : IOpenIdTokenService
  {
    public SharedOpenIdAuthenticationInfo GetFlowTokenOrNull()
    {
      if (App.Instance.State.HasRuntimeSession)
        return App.Instance.State.RuntimeSession.FlowSession.OpenIdAuthenticationInfo;
      return null;
    }

    public bool IsOpenIdAuthenticated()
    {
      return App.Instance.State.HasRuntimeSession && (App.Instance.State.RuntimeSession.FlowSession.OpenIdAuthenticationInfo != null);
    }

    public bool HasValidAccessToken()
    {
      if (this.IsOpenIdAuthenticated())
        return App.Instance.State.RuntimeSession.FlowSession.OpenIdAuthenticationInfo?.AccessTokenExpiration >= DateTime.Now;
      return false;
    }

    public bool HasRefreshToken()
    {
      return (this.IsOpenIdAuthenticated()) && (App.Instance.State.RuntimeSession.FlowSession.OpenIdAuthenticationInfo.RefreshToken != null);
    }

    public string GetAccessToken()
    {
      // Returns an empty string when the authentication info is null.
      return App.Instance.State.RuntimeSession.FlowSession.OpenIdAuthenticationInfo?.AccessToken ?? string.Empty;
    }

    public string GetBearerToken()
    {
      return GetAccessToken();
    }

    public string GetRefreshToken()
    {
      return App.Instance.State.RuntimeSession.FlowSession.OpenIdAuthenticationInfo?.RefreshToken ?? string.Empty;
    }

    public string GetIdentityToken()
    {
      if (!App.Instance.State.HasRuntimeSession)
      {
        // Without a runtime session the caller gets an empty string rather than an exception from
        // the session chain.
        return string.Empty;
      }

      return App.Instance.State.RuntimeSession.FlowSession.OpenIdAuthenticationInfo?.IdentityToken ?? string.Empty;
    }

    public SharedUltimateOpenIdConfiguration GetConfigurationOrNull()
    {
      if (App.Instance.State.HasServerContact && App.Instance.State.ServerContact.HasOpenIdConfiguration)
        return App.Instance.State.ServerContact.OpenIdConfiguration;
      return null;
    }

    public void SaveAuthenticationInfo(SharedOpenIdAuthenticationInfo authenticationInfo)
    {
      // When there is no session the call does nothing.
      if (App.Instance.State.HasSession)
        App.Instance.State.Session.SetOpenIdAuthenticationInfo(authenticationInfo);
    }

    public void RefreshOpenId()
    {
      if (App.Instance.State.HasRuntimeSession &&
        (App.Instance.State.RuntimeSession.FlowSession.OpenIdAuthenticationInfo != null))
      {
        // The expiry check runs inside the lock, so concurrent callers renew one at a time and
        // each re-checks after the previous one has finished.
        lock (loginLock)
        {
          if (!this.HasValidAccessToken())
          {
            if (this.HasRefreshToken())
            {
              var openIdAuthenticationService = Cirrious.CrossCore.Mvx.Resolve<IOpenIdAuthenticationService>();
              // .Result blocks the calling thread until the refresh completes, so RefreshOpenId
              // returns only after the new info has been passed on for saving.
              var authInfo = openIdAuthenticationService.RefreshToken(this.GetConfigurationOrNull(), this.GetRefreshToken()).Result;
              this.SaveAuthenticationInfo(authInfo);
            }
            else
            {
              var openIdAuthenticationService = Cirrious.CrossCore.Mvx.Resolve<IOpenIdAuthenticationService>();
              // With no refresh token, a full authentication is started instead.
              var authInfo = openIdAuthenticationService.Authenticate(this.GetConfigurationOrNull(), false).Result;
              this.SaveAuthenticationInfo(authInfo);
            }
          }
        }
      }
    }

    /// <summary>
    /// Per-instance lock object that serializes RefreshOpenId.
    /// </summary>
    object loginLock = new object();
  }
}
