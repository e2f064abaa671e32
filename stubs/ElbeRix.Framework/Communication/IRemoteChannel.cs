namespace ElbeRix.Framework.Communication
{
	public interface IRemoteChannel
	{
		RemoteResponseUnnamed Get(string v, Dictionary<string, string> arguments);
	}
}
