// Stand-in for the maker's framework: a channel to a server, implemented by the client runtime.
namespace ElbeRix.Framework.Communication
{
	public interface IRemoteChannel
	{
		/// <summary>
		/// Calls the named operation with the arguments and returns its answer.
		/// </summary>
		RemoteResponse Get(string operation, Dictionary<string, string> arguments);

		/// <summary>
		/// Calls the named operation with the arguments and the body, and returns its answer.
		/// </summary>
		RemoteResponse Post(string operation, Dictionary<string, string> arguments, Stream body);
	}
}
