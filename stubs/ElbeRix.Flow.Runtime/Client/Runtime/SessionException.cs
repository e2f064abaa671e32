// Stand-in for the maker's client runtime: a sitting that cannot go on as it is.
namespace ElbeRix.Flow.Client.Runtime
{
	public class SessionException : Exception
	{
		public SessionException(string message, SessionExceptionLevel level) : base(message)
		{
			Level = level;
		}

		public SessionExceptionLevel Level { get; }
	}
}
