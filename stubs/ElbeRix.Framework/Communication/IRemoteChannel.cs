namespace ElbeRix.Framework.Communication
{
	public interface IRemoteChannel
	{
		RemoteResponseUnnamed Get(string v, Dictionary<string, string> arguments);
		/// <summary>Sends the body to the server and returns its answer.</summary>
		RemoteResponseUnnamed Post(string path, Dictionary<string, string> arguments, Stream body);
	}
}
