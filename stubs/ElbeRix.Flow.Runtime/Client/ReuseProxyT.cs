// Stand-in for the maker's client runtime: a holder for objects kept for reuse (the app makes one and uses it nowhere).
namespace ElbeRix.Flow.Client
{
	public class ReuseProxy<TKey, TValue>
	{
	}
}
