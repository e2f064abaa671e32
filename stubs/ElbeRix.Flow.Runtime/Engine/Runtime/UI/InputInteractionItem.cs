namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class InputInteractionItem : InteractionItem
	{
		public bool IsOutputAcceptable { get; set; }
	}
}
