namespace ElbeRix.Flow.Client.Runtime
{
	public class SessionException : Exception
	{
		public SessionExceptionLevel Level { get; set; }
	}
}
