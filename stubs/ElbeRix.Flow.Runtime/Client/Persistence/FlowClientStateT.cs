namespace ElbeRix.Flow.Client.Persistence
{
	public class FlowClientState<TSession>
	{
		public FlowClient FlowClient { get; set; }
		public bool HasServerContact { get; set; }
		public FlowServerContact ServerContact { get; set; }
		public TSession Session { get; set; }
	}
}
