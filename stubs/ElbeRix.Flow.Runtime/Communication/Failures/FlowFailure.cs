// Stand-in for the maker's client runtime: a failure reported by a call to the Flow server.
namespace ElbeRix.Flow.Communication.Failures
{
	public abstract class FlowFailure
	{
	}
}
