namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class ImageViewerItem : InteractionItem
	{
		public string URI { get; set; }
	}
}
