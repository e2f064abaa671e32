// Stand-in for the maker's client runtime: why FlowClient.MakeContact found no Flow server.
namespace ElbeRix.Flow.Client
{
	public class FlowServerContactFailure
	{
		internal FlowServerContactFailure(ContactFailureReason reason, FlowServerFailure serverFailure, Exception exception)
		{
			Reason = reason;
			ServerFailure = serverFailure;
			if (reason == ContactFailureReason.TransportFailure)
				TransportException = exception;
			else
				OtherException = exception;
		}

		public ContactFailureReason Reason { get; }

		/// <summary>The server's answer, when Reason is ServerFailure.</summary>
		public FlowServerFailure ServerFailure { get; }

		/// <summary>Why the server could not be reached, when Reason is TransportFailure.</summary>
		public Exception TransportException { get; }

		/// <summary>Any other cause, when Reason is OtherFailure.</summary>
		public Exception OtherException { get; }

		public enum ContactFailureReason
		{
			ServerFailure,
			TransportFailure,
			OtherFailure,
		}
	}
}
