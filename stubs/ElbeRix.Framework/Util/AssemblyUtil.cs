// Stand-in for the maker's framework: the version of the framework assembly that runs.
namespace ElbeRix.Framework.Util
{
	public static class AssemblyUtil
	{
		public static NcAssemblyVersion FrameworkAssemblyVersion
		{
			get
			{
				var version = typeof(AssemblyUtil).Assembly.GetName().Version;
				return new NcAssemblyVersion { Major = version.Major, Minor = version.Minor, Build = version.Build, Revision = version.Revision };
			}
		}
	}
}
