// Stand-in for the maker's framework: a four-part assembly version that travels as a JSON object.
namespace ElbeRix.Framework.Json.BackwordCompatibility
{
	public class NcAssemblyVersion
	{
		public int Major { get; set; }
		public int Minor { get; set; }
		public int Build { get; set; }
		public int Revision { get; set; }

		public string VersionInfo => $"{Major}.{Minor}.{Build}.{Revision}";
	}
}
