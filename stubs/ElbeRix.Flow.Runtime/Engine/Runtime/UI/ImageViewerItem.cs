// Stand-in for the maker's workflow engine: an image shown from its address.
namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class ImageViewerItem : InteractionItem
	{
		public string URI { get; set; }
	}
}
