/*
 * Holds the result of an OpenID sign-in: the access, identity and refresh tokens, when the access
 * token expires, the configuration it came from, the email, and whether it is the primary flow
 * token.
 */
using System;

namespace ElbeRix.Flow.Communication.DC.Authentication
{
	public class SharedOpenIdAuthenticationInfo
	{
		public string AccessToken { get; set; }
		public DateTime AccessTokenExpiration { get; set; }
		public string IdentityToken { get; set; }
		public string RefreshToken { get; set; }
		public Guid ConfigurationId { get; set; }
		public string ConfigurationName { get; set; }
		public bool IsPrimaryFlowToken { get; set; }
		public string Email { get; set; }
	}
}
