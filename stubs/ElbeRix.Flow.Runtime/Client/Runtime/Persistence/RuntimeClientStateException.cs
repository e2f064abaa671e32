// Stand-in for the maker's client runtime: a saved state that cannot be read.
namespace ElbeRix.Flow.Client.Runtime.Persistence
{
	public class RuntimeClientStateException : Exception
	{
		public RuntimeClientStateException(string message, Exception innerException) : base(message, innerException) { }
	}
}
