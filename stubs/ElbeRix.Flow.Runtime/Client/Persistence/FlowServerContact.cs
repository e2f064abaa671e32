// Stand-in for the maker's client runtime: a reached Flow server, before anyone signs in.
namespace ElbeRix.Flow.Client.Persistence
{
	public class FlowServerContact
	{
		internal FlowServerContact(FlowClient flowClient, SharedServerInfo serverInfo, LoginOptions options)
		{
			FlowClient = flowClient;
			ServerInfo = serverInfo;
			Options = options;
		}

		public FlowClient FlowClient { get; }

		public SharedServerInfo ServerInfo { get; }

		internal LoginOptions Options { get; }

		public string InstallationName => ServerInfo.InstallationName;

		public NcAssemblyVersion NcAssemblyVersion => ServerInfo.NcAssemblyVersion;

		public string HelpLink => ServerInfo.HelpLink;

		public string HelpLinkDescription => ServerInfo.HelpLinkDescription;

		public IEnumerable<SharedLanguage> Languages => ServerInfo.Languages;

		public string AzureClientId => ServerInfo.AzureClientId;

		public string AzureTenant => ServerInfo.AzureTenant;

		public FeatureFlags.FeatureSet ServerFeatures => FeatureFlags.FeatureSet.Parse(ServerInfo.Features);

		public bool SupportsUserNameAndPasswordLogin => Options.SupportsUserNameAndPasswordLogin;

		public SharedUltimateOpenIdConfiguration OpenIdConfiguration => Options.OpenIdConfiguration;

		public bool HasOpenIdConfiguration => OpenIdConfiguration != null;

		/// <summary>Whether the user must give a Flow password, and for which other systems.</summary>
		public SharedRequiredCredentialCollection GetRequiredExternalCredentials(string userName)
		{
			return FlowClient.Call<SharedRequiredCredentialCollection>("RequiredCredentials", new Dictionary<string, string> { ["USER"] = userName }, null);
		}

		/// <summary>Signs in with the Flow password, or with a token the sign-in service issued.</summary>
		public FlowSession StartSession(string userName, string flowPassword, IEnumerable<SharedExternalCredential> externalCredentials, string token = null)
		{
			return Start("StartSession", "USER", userName, new SharedFlowCredential { FlowPassword = flowPassword, BearerToken = token, ExternalCredentialInfos = externalCredentials });
		}

		public FlowSession StartSessionWithOpenId(string identityToken)
		{
			return StartSessionWithOpenIdAndExternalCredentials(identityToken, null);
		}

		public FlowSession StartSessionWithOpenIdAndExternalCredentials(string identityToken, IEnumerable<SharedExternalCredential> externalCredentials)
		{
			return Start("StartSessionWithOpenId", null, null, new SharedFlowCredential { BearerToken = identityToken, ExternalCredentialInfos = externalCredentials });
		}

		/// <summary>Continues the sitting with the given key, which becomes the active one.</summary>
		public FlowSession RestoreSession(string sittingKey)
		{
			return Start("RestoreSession", "SITTING", sittingKey, "");
		}

		FlowSession Start(string path, string argument, string value, object body)
		{
			var arguments = new Dictionary<string, string> { ["LANGUAGE"] = FlowClient.LanguageCode };
			if (argument != null)
				arguments[argument] = value;
			var session = FlowClient.Call<SharedSession>(path, arguments, body);
			var flowSession = new FlowSession(this, session, null);
			flowSession.ActiveTheme = flowSession.Call<SharedTheme>("Theme", null, null);
			return flowSession;
		}

		/// <summary>How users sign in to the server.</summary>
		internal class LoginOptions
		{
			public bool SupportsUserNameAndPasswordLogin { get; set; }

			public SharedUltimateOpenIdConfiguration OpenIdConfiguration { get; set; }
		}
	}
}
