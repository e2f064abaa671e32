// Stand-in for the maker's client runtime: a failed server call, told to the user by its kind.
namespace ElbeRix.Flow.Client
{
	public class FlowClientUserMessageException : Exception
	{
		public FlowClientUserMessageException(string message) : base(message) { }

		public FlowClientUserMessageException(string message, Exception innerException) : base(message, innerException) { }

		/// <summary>From a failure the server answered with.</summary>
		internal FlowClientUserMessageException(FlowServerFailureException failure) : base(failure.Message, failure)
		{
			var reason = failure.Failure.Reason;
			IsUserError = reason == FlowServerFailureReason.UserError || reason == FlowServerFailureReason.NotFound;
			IsInvalidSittingError = reason == FlowServerFailureReason.InvalidSitting;
			IsInactiveSittingError = reason == FlowServerFailureReason.UserDoesNotHaveLock;
			DetailText = failure.Failure.DetailText;
		}

		public string DetailText { get; set; }

		public string TechnicalInfo { get; set; }

		public bool IsUserError { get; set; }

		public bool IsNetworkError { get; set; }

		public bool IsInvalidSittingError { get; }

		public bool IsInactiveSittingError { get; }
	}
}
