namespace ElbeRix.Flow.Client.Runtime.Persistence
{
	public class RuntimeClientStateException : Exception
	{
	}
}
