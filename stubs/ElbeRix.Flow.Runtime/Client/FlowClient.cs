namespace ElbeRix.Flow.Client
{
	public class FlowClient
	{
		public FlowClient(string serverAddressWithoutProtocol, FlowClientContext clientContext) { }
		public FlowClientContext ClientContext { get; set; }
		public IRemoteChannel CreateRemoteChannel() { throw new NotImplementedException(); }
		public string LanguageCode { get; set; }
		public ContactResultUnnamed MakeContact() { throw new NotImplementedException(); }
		public string ServerAddress { get; set; }
		public FlowClient() { }
	}
}
