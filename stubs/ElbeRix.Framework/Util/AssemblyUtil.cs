namespace ElbeRix.Framework.Util
{
	public static class AssemblyUtil
	{
		public static NcAssemblyVersion FrameworkAssemblyVersion { get; set; }
	}
}
