namespace ElbeRix.Flow.Client.Runtime
{
	public class FlowSession
	{
		public SharedTheme ActiveTheme { get; set; }
		public FlowClient FlowClient { get; set; }
		public FlowServerContact FlowServerContact { get; set; }
		public bool IsServerAtLeast(int v1, int v2, int v3) { throw new NotImplementedException(); }
		public string LanguageCode { get; set; }
		public string Login { get; set; }
		public SharedOpenIdAuthenticationInfo OpenIdAuthenticationInfo { get; set; }
		public void SetOpenIdAuthenticationInfo(SharedOpenIdAuthenticationInfo authenticationInfo) { throw new NotImplementedException(); }
		public SharedSession SharedSession { get; set; }
		public Translations Translations { get; set; }
		public string UserFullName { get; set; }
	}
}
