namespace ElbeRix.Framework.Communication
{
	public interface IRemoteChannelProvider
	{
	}
}
