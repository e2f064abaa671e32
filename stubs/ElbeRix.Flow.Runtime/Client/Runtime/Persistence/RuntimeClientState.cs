// Stand-in for the maker's client runtime: the client's state with its runtime session.
namespace ElbeRix.Flow.Client.Runtime.Persistence
{
	public class RuntimeClientState : FlowClientState<RuntimeSession>
	{
		/// <summary>No server contact and no session.</summary>
		public static RuntimeClientState Empty => new RuntimeClientState();

		public RuntimeSession RuntimeSession => Session;

		public bool HasRuntimeSession => Session != null;

		public bool HasSession => Session != null;

		public BrandingPortableSession BrandingSession => Session == null ? null : new BrandingPortableSession(Session.FlowSession);

		/// <summary>Writes the state; this plain one holds nothing, so no state is left.</summary>
		public virtual void Save(IPersistentStorage stateStorage, FlowClientContext clientContext)
		{
			if (stateStorage.ContainsEntry(SecureRuntimeClientState.StateEntry))
				stateStorage.DeleteEntry(SecureRuntimeClientState.StateEntry);
		}
	}
}
