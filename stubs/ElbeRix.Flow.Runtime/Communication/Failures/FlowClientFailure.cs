namespace ElbeRix.Flow.Communication.Failures
{
	public class FlowClientFailure : FlowFailure
	{
		public string DetailText { get; set; }
		public object Reason { get; set; }
	}
}
