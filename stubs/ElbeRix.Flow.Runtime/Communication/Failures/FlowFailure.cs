namespace ElbeRix.Flow.Communication.Failures
{
	public class FlowFailure
	{
	}
}
