// Stand-in for the maker's workflow engine: the fixed image sizes of the size modes.
namespace ElbeRix.Flow.Engine.Model.UI
{
	public static class ImageSizesForModes
	{
		public static IEnumerable<ImageSize> ImageSizes { get; } = new[]
		{
			new ImageSize(640, 480, ImageSizeMode.Small),
			new ImageSize(1280, 960, ImageSizeMode.Medium),
			new ImageSize(1920, 1440, ImageSizeMode.Large),
		};
	}
}
