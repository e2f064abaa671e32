namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class InteractionItem
	{
		public InteractionItemTemplate Template { get; set; }
	}
}
