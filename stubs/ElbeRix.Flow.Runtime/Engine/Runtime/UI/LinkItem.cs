// Stand-in for the maker's workflow engine: a link the user can follow.
namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class LinkItem : InteractionItem
	{
		public string LargeText { get; set; }
		public string SmallText { get; set; }
		public LinkType Type { get; set; }
		public string URI { get; set; }
	}
}
