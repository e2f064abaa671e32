namespace ElbeRix.Flow.Engine.Model.UI
{
	public class ImageSize
	{
		public ImageSize(int v1, int v2, ImageSizeMode size) { }
		public ImageSizeMode Mode { get; set; }
		public ImageSize() { }
	}
}
