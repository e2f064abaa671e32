namespace ElbeRix.Flow.Communication.Failures
{
	public class FlowServerFailure : FlowFailure
	{
		public string DetailText { get; set; }
		public string Message() { throw new NotImplementedException(); }
		public FlowServerFailureReason Reason { get; set; }
	}
}
