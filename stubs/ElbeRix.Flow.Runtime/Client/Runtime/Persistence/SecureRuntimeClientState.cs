namespace ElbeRix.Flow.Client.Runtime.Persistence
{
	public class SecureRuntimeClientState : RuntimeClientState
	{
		public SecureRuntimeClientState(FlowClient flowClient, FlowServerContact contact, FlowSession value1, RuntimeSession value2, IClientSecureStorage clientSecureStorage) { }
		public static RuntimeClientState DeleteAll(IPersistentStorage stateStorage, IClientSecureStorage clientSecureStorage) { throw new NotImplementedException(); }
		public static RuntimeClientState Read(IPersistentStorage stateStorage, FlowClientContext clientContext, IClientSecureStorage clientSecureStorage) { throw new NotImplementedException(); }
		public SecureRuntimeClientState() { }
	}
}
