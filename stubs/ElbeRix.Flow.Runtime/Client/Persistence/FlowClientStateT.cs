// Stand-in for the maker's client runtime: what the client knows of its server and sitting.
namespace ElbeRix.Flow.Client.Persistence
{
	public class FlowClientState<TSession> where TSession : class
	{
		public FlowClient FlowClient { get; protected set; }

		public FlowServerContact ServerContact { get; protected set; }

		public TSession Session { get; protected set; }

		public bool HasServerContact => ServerContact != null;
	}
}
