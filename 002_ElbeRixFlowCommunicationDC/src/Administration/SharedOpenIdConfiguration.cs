/*
 * Holds one OpenID provider setup: authority address, client id and secret, scope, mapped roles,
 * flow and client type, and flags for token hash checks, bearer use and discovery validation. Each
 * property carries the label shown for it, and ConfigurationId tells configurations apart.
 */
using System;
using System.Collections.Generic;
using ElbeRix.Framework;

namespace ElbeRix.Flow.Communication.DC.Administration
{
	public class SharedOpenIdConfiguration
	{
		/// <summary>
		/// A new configuration gets an empty role list and a fresh random ConfigurationId, and is
		/// marked primary, so every one made this way starts as primary.
		/// </summary>
		public SharedOpenIdConfiguration()
		{
			this.Roles = new List<SharedRole>();
			this.ConfigurationId = Guid.NewGuid();
			this.IsPrimaryConfiguration = true;
		}

		/// <summary>
		/// Takes clientSecret before clientId and useAccessToken before
		/// dontValidateDiscoveryEndpoints, unlike the property order, so positional calls must
		/// follow this order; the roles list is stored as the same instance passed in.
		/// </summary>
		public SharedOpenIdConfiguration(string name, string authorityUrl, string clientSecret, string clientId, string scope, List<SharedRole> roles, Guid configurationId, 
			bool isPrimaryConfiguration, AuthenticationFlow authenticationFlow,
			bool RequireAuthorizationCodeHash, bool RequireAccessTokenHash, ClientType clientType, bool useAccessToken, bool dontValidateDiscoveryEndpoints	)
		{
			this.Name = name;
			this.AuthorityUrl = authorityUrl;
			this.ClientSecret = clientSecret;
			this.ClientId = clientId;
			this.Scope = scope;
			this.Roles = roles;
			this.ConfigurationId = configurationId;
			this.IsPrimaryConfiguration = isPrimaryConfiguration;
			this.AuthenticationFlow = authenticationFlow;
			this.RequireAuthorizationCodeHash = RequireAuthorizationCodeHash;
			this.RequireAccessTokenHash = RequireAccessTokenHash;
			this.ClientType = clientType;
			this.UseAccessToken = useAccessToken;
			this.DontValidateDiscoveryEndpoints = dontValidateDiscoveryEndpoints;
		}


		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		[FriendlyName("Name")]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the authority URL.
		/// </summary>
		[FriendlyName("Authority Address")]
		public string AuthorityUrl { get; set; }

		/// <summary>
		/// Gets or sets the client identifier.
		/// </summary>
		[FriendlyName("Client ID")]
		public string ClientId { get; set; }

		/// <summary>
		/// Gets or sets the client secret.
		/// </summary>
		[FriendlyName("Client Secret")]
		public string ClientSecret { get; set; }

		[FriendlyName("Scope")]
		public string Scope { get; set; }

		[FriendlyName("Roles")]
		public List<SharedRole> Roles { get; set; }

		public Guid ConfigurationId { get; set; }

		[FriendlyName("Primary Configuration")]
		public bool IsPrimaryConfiguration { get; set; }

		[FriendlyName("Authentication Flow")]
		public AuthenticationFlow AuthenticationFlow { get; set; }

		/// <summary>
		/// Requiring the authorization code hash and requiring the access token hash are separate
		/// switches.
		/// </summary>
		[FriendlyName("Require Authorization Code Hash")]
		public bool RequireAuthorizationCodeHash { get; set; }

		[FriendlyName("Require Access Token Hash")]
		public bool RequireAccessTokenHash { get; set; }

		[FriendlyName("Client Type")]
		public ClientType ClientType { get; set; }

		/// <summary>
		/// True turns discovery endpoint validation off.
		/// </summary>
		[FriendlyName("Do not Validate Discovery Endpoints")]
		public bool DontValidateDiscoveryEndpoints { get; set; }
		[FriendlyName("Use Access Token as Bearer")]
		public bool UseAccessToken { get; set; }
	}
}
