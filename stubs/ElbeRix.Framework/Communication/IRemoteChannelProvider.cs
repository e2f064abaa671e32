namespace ElbeRix.Framework.Communication
{
	public interface IRemoteChannelProvider
	{
		/// <summary>A channel to the server at the given address (scheme, host and port).</summary>
		IRemoteChannel CreateChannel(string serverAddress);
	}
}
