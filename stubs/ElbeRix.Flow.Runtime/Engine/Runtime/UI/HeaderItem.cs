// Stand-in for the maker's workflow engine: a heading.
namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class HeaderItem : InteractionItem
	{
		public string Text { get; set; }
	}
}
