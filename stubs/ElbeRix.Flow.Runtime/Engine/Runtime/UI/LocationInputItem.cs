namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class LocationInputItem : InputInteractionItem
	{
		public bool AllowFailure { get; set; }
		public string FailureText { get; set; }
		public string Prompt { get; set; }
		public string Value { get; set; }
	}
}
