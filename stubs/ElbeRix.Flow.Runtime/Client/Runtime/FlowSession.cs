// Stand-in for the maker's client runtime: a signed-in sitting on a Flow server.
namespace ElbeRix.Flow.Client.Runtime
{
	public class FlowSession
	{
		Translations translations;

		internal FlowSession(FlowServerContact contact, SharedSession sharedSession, SharedOpenIdAuthenticationInfo openIdAuthenticationInfo)
		{
			FlowServerContact = contact;
			SharedSession = sharedSession;
			OpenIdAuthenticationInfo = openIdAuthenticationInfo;
		}

		public FlowServerContact FlowServerContact { get; }

		public FlowClient FlowClient => FlowServerContact.FlowClient;

		public SharedSession SharedSession { get; }

		public string Login => SharedSession.Login;

		public string UserFullName => SharedSession.UserFullName;

		public string LanguageCode => SharedSession.LanguageCode;

		public SharedTheme ActiveTheme { get; internal set; }

		public Translations Translations => translations ??
			(translations = new Translations(XDocument.Parse(FlowServerContact.ServerInfo.TranslationsXml), LanguageCode));

		public SharedOpenIdAuthenticationInfo OpenIdAuthenticationInfo { get; private set; }

		public void SetOpenIdAuthenticationInfo(SharedOpenIdAuthenticationInfo authenticationInfo)
		{
			OpenIdAuthenticationInfo = authenticationInfo;
		}

		public bool IsServerAtLeast(int major, int minor, int build)
		{
			var v = FlowServerContact.NcAssemblyVersion;
			return v.Major != major ? v.Major > major : v.Minor != minor ? v.Minor > minor : v.Build >= build;
		}

		/// <summary>A call to the server in this sitting (see FlowClient.Call).</summary>
		internal T Call<T>(string path, Dictionary<string, string> arguments, object bodyOrNull)
		{
			var withSitting = new Dictionary<string, string>(arguments ?? new Dictionary<string, string>())
			{
				["SITTING"] = SharedSession.SittingKey.ToString()
			};
			return FlowClient.Call<T>(path, withSitting, bodyOrNull);
		}
	}
}
