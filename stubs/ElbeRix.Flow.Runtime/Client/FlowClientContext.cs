namespace ElbeRix.Flow.Client
{
	public class FlowClientContext
	{
		public FlowClientContext(IRemoteChannelProvider channelProvider, IPersistentStorage generalStorage1, IPersistentStorage generalStorage2, IIconStorage iconStorage, ReflectionFormatter base95Formatter, JsonDotNetWriter binaryXmlWriter, ReflectionTypeResolver base96TypeResolver, string languageCode, string deviceId, string deviceName, SharedClientType operatingSystem, SharedClientSize value, bool v, object defaultResolver, IConnectivityStatusProvider connectivityStatusProvider) { }
		public SharedClientType ClientType { get; set; }
		public IConnectivityStatusProvider ConnectivityStatusProvider { get; set; }
		public IIconStorage IconStorage { get; set; }
		public ISQLitePlatform SQLitePlatform { get; set; }
		public FlowClientContext() { }
	}
}
