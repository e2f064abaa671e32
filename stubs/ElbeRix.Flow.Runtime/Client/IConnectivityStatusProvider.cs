namespace ElbeRix.Flow.Client
{
	public interface IConnectivityStatusProvider
	{
		bool IsOnline();
		bool ShouldUpdateAutomatically();
	}
}
