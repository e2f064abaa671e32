namespace ElbeRix.Framework
{
	public interface IIconStorage
	{
		bool Exists(string iconString, float sUB_TASK_ICON_SCALE);
		void FetchIcon(string iconName, IRemoteChannel remoteChannel, float size);
		string GetNativeIconPath(string iconStringName, float v);
	}
}
