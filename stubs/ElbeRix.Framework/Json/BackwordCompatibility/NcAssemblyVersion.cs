namespace ElbeRix.Framework.Json.BackwordCompatibility
{
	public class NcAssemblyVersion
	{
		public int Build { get; set; }
		public int Major { get; set; }
		public int Minor { get; set; }
		public int Revision { get; set; }
		public string VersionInfo { get; set; }
	}
}
