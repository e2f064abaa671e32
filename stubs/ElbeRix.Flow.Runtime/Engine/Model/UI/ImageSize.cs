// Stand-in for the maker's workflow engine: the size an uploaded image is scaled to.
namespace ElbeRix.Flow.Engine.Model.UI
{
	public class ImageSize
	{
		public ImageSize(int width, int height, ImageSizeMode mode)
		{
			Width = width;
			Height = height;
			Mode = mode;
		}

		public int Width { get; }
		public int Height { get; }
		public ImageSizeMode Mode { get; }
	}
}
