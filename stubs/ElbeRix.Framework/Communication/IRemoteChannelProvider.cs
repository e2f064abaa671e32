// Stand-in for the maker's framework: the platform's source of remote channels, handed to the client runtime.
namespace ElbeRix.Framework.Communication
{
	public interface IRemoteChannelProvider
	{
		/// <summary>A channel to the server at the given address (scheme, host and port).</summary>
		IRemoteChannel CreateChannel(string serverAddress);
	}
}
