// Stand-in for the maker's framework: a store of icons by name and scale, implemented by the client (IconStorage).
namespace ElbeRix.Framework
{
	public interface IIconStorage
	{
		bool Exists(string iconName, float scale);
		void FetchIcon(string iconName, IRemoteChannel remoteChannel, float scale);
		string GetNativeIconPath(string iconName, float scale);
	}
}
