// Stand-in for the maker's workflow engine: a text to read.
namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class StaticTextItem : InteractionItem
	{
		public string Text { get; set; }
	}
}
