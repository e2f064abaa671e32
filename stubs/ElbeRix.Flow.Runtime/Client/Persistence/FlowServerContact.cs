namespace ElbeRix.Flow.Client.Persistence
{
	public class FlowServerContact
	{
		public string AzureClientId { get; set; }
		public string AzureTenant { get; set; }
		public FlowClient FlowClient { get; set; }
		public SharedRequiredCredentialCollection GetRequiredExternalCredentials(string userName) { throw new NotImplementedException(); }
		public bool HasOpenIdConfiguration { get; set; }
		public string HelpLink { get; set; }
		public string HelpLinkDescription { get; set; }
		public string InstallationName { get; set; }
		public IEnumerable<SharedLanguage> Languages { get; set; }
		public NcAssemblyVersion NcAssemblyVersion { get; set; }
		public SharedUltimateOpenIdConfiguration OpenIdConfiguration { get; set; }
		public FlowSession RestoreSession(string sittingKey) { throw new NotImplementedException(); }
		public FeatureFlags.FeatureSet ServerFeatures { get; set; }
		public SharedServerInfo ServerInfo { get; set; }
		public FlowSession StartSession(string userName, object value, List<SharedExternalCredential> credentials, string token) { throw new NotImplementedException(); }
		public FlowSession StartSession(string userName, string flowPassword, IEnumerable<SharedExternalCredential> externalCredentials) { throw new NotImplementedException(); }
		public FlowSession StartSessionWithOpenId(string identityToken) { throw new NotImplementedException(); }
		public FlowSession StartSessionWithOpenIdAndExternalCredentials(string identityToken, IEnumerable<SharedExternalCredential> externalCredentials) { throw new NotImplementedException(); }
		public bool SupportsUserNameAndPasswordLogin { get; set; }
	}
}
