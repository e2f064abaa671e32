namespace ElbeRix.Flow.Client
{
	public class FlowServerContactFailure
	{
		public Exception OtherException { get; set; }
		public FlowServerContactFailure.ContactFailureReason Reason { get; set; }
		public FlowServerFailure ServerFailure { get; set; }
		public Exception TransportException { get; set; }
		public enum ContactFailureReason
		{
			ServerFailure,
			TransportFailure,
			OtherFailure,
		}
	}
}
