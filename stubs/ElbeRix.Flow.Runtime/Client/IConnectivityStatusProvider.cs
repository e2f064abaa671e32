// Stand-in for the maker's client runtime: whether the device is online and may reload by itself.
namespace ElbeRix.Flow.Client
{
	public interface IConnectivityStatusProvider
	{
		bool IsOnline();
		bool ShouldUpdateAutomatically();
	}
}
