// Stand-in for the maker's framework: the platform's source of remote channels, handed to the client runtime.
namespace ElbeRix.Framework.Communication
{
	public interface IRemoteChannelProvider
	{
	}
}
