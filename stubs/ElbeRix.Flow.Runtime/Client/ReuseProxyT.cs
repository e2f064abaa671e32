namespace ElbeRix.Flow.Client
{
	public class ReuseProxy<TKey, TValue>
	{
	}
}
