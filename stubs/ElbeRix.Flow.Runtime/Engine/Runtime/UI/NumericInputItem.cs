namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class NumericInputItem : InputInteractionItem
	{
		public string Prompt { get; set; }
		public decimal? Value { get; set; }
	}
}
