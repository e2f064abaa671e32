// Stand-in for the maker's client runtime: a failure on the client's side of a server call.
namespace ElbeRix.Flow.Communication.Failures
{
	public class FlowClientFailure : FlowFailure
	{
		public FlowClientFailure(FlowClientFailureReason reason, string detailText)
		{
			Reason = reason;
			DetailText = detailText;
		}

		public FlowClientFailureReason Reason { get; }

		public string DetailText { get; }
	}

	public enum FlowClientFailureReason
	{
		ServerNotReachable,
		Other,
	}
}
