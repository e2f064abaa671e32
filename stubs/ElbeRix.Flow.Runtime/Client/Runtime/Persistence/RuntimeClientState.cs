namespace ElbeRix.Flow.Client.Runtime.Persistence
{
	public class RuntimeClientState : FlowClientState<RuntimeSession>
	{
		public BrandingPortableSession BrandingSession { get; set; }
		public static RuntimeClientState Empty { get; set; }
		public FlowClient FlowClient { get; set; }
		public bool HasRuntimeSession { get; set; }
		public bool HasSession { get; set; }
		public RuntimeSession RuntimeSession { get; set; }
		public void Save(IPersistentStorage stateStorage, FlowClientContext clientContext) { throw new NotImplementedException(); }
		public FlowServerContact ServerContact { get; set; }
		public RuntimeSession Session { get; set; }
	}
}
