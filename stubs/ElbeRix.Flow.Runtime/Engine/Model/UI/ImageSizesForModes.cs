namespace ElbeRix.Flow.Engine.Model.UI
{
	public static class ImageSizesForModes
	{
		public static IEnumerable<ImageSize> ImageSizes { get; set; }
	}
}
