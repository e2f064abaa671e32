namespace ElbeRix.Flow.Client
{
	public class FlowClientUserMessageException : Exception
	{
		public FlowClientUserMessageException(string message) : base(message) { }
		public FlowClientUserMessageException(string message, Exception innerException) : base(message, innerException) { }
		public string DetailText { get; set; }
		public bool IsInactiveSittingError { get; set; }
		public bool IsInvalidSittingError { get; set; }
		public bool IsNetworkError { get; set; }
		public bool IsUserError { get; set; }
		public string TechnicalInfo { get; set; }
		public FlowClientUserMessageException() { }
	}
}
