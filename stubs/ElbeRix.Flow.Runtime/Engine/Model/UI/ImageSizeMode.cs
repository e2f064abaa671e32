// Stand-in for the maker's workflow engine: how a file gallery scales uploaded images.
namespace ElbeRix.Flow.Engine.Model.UI
{
	public enum ImageSizeMode
	{
		Small,
		Medium,
		Large,
		Actual_size,
		User_defined,
	}
}
