// Stand-in for the maker's client runtime: a failure the Flow server answered with.
namespace ElbeRix.Flow.Communication.Failures
{
	public class FlowServerFailure : FlowFailure
	{
		public FlowServerFailureReason Reason { get; set; }

		public string DetailText { get; set; }

		public string Message()
		{
			return DetailText ?? Reason.ToString();
		}
	}

	/// <summary>Thrown by the remote channel when the server answers with a failure.</summary>
	public class FlowServerFailureException : Exception
	{
		public FlowServerFailureException(FlowServerFailure failure) : base(failure.Message())
		{
			Failure = failure;
		}

		public FlowServerFailure Failure { get; }
	}
}
