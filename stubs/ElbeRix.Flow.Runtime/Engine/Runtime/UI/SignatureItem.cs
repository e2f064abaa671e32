// Stand-in for the maker's workflow engine: a signature drawn by the user, kept as an image file.
namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class SignatureItem : SingleFileInputItem
	{
	}
}
