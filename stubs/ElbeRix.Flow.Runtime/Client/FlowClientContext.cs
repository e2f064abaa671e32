// Stand-in for the maker's client runtime: what the runtime needs of the device and the platform.
namespace ElbeRix.Flow.Client
{
	public class FlowClientContext
	{
		/// <summary>
		/// The formatter, writer, type resolver, size flag and converter resolver are taken for the
		/// caller's sake; the stand-in talks plain JSON and needs none of them.
		/// </summary>
		public FlowClientContext(IRemoteChannelProvider channelProvider, IPersistentStorage generalStorage, IPersistentStorage otherStorage, IIconStorage iconStorage, ReflectionFormatter formatter, JsonDotNetWriter writer, ReflectionTypeResolver typeResolver, string languageCode, string deviceId, string deviceName, SharedClientType clientType, SharedClientSize clientSize, bool v, object defaultResolver, IConnectivityStatusProvider connectivityStatusProvider)
		{
			ChannelProvider = channelProvider;
			GeneralStorage = generalStorage;
			IconStorage = iconStorage;
			LanguageCode = languageCode;
			ClientType = clientType;
			ConnectivityStatusProvider = connectivityStatusProvider;
		}

		public IRemoteChannelProvider ChannelProvider { get; }

		/// <summary>Holds the jobs' saved states, one subsector per session.</summary>
		public IPersistentStorage GeneralStorage { get; }

		public IIconStorage IconStorage { get; }

		public string LanguageCode { get; }

		public SharedClientType ClientType { get; }

		public IConnectivityStatusProvider ConnectivityStatusProvider { get; }

		public ISQLitePlatform SQLitePlatform { get; set; }
	}
}
