namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class StaticTextItem : InteractionItem
	{
		public string Text { get; set; }
	}
}
