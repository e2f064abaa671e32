using System;

namespace ElbeRix.Flow.Communication.DC.Administration
{
	/// <summary>
	/// The OpenID Connect settings a client signs in with: the server's configuration, or one the
	/// client builds itself for the older Azure AD sign-in.
	/// </summary>
	public class SharedUltimateOpenIdConfiguration
	{
		public SharedUltimateOpenIdConfiguration()
		{
		}

		public SharedUltimateOpenIdConfiguration(string authorityUrl, string clientId, string scope, AuthenticationFlow authenticationFlow,
			bool requireAuthorizationCodeHash, bool requireAccessTokenHash, bool validateIssuer, bool loadUserInfo, string userNameClaim,
			bool useAccessToken, bool includeDomain, bool dontValidateDiscoveryEndpoints, string clientSecret, int refreshBeforeExpirySeconds)
		{
			this.AuthorityUrl = authorityUrl;
			this.ClientId = clientId;
		}

		public string AuthorityUrl { get; set; }

		public string ClientId { get; set; }
	}
}
