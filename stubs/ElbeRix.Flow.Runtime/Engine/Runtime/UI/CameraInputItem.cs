// Stand-in for the maker's workflow engine: a photo taken or chosen by the user, kept as a file.
namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class CameraInputItem : SingleFileInputItem
	{
	}
}
