namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class HeaderItem : InteractionItem
	{
		public string Text { get; set; }
	}
}
