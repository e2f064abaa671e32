// Stand-in for the maker's framework: reads older JSON into the archived type of that version.
namespace ElbeRix.Framework.Json.BackwordCompatibility
{
	public static class BcSerializer
	{
		public static T DeserializeArchive<T>(BcJObject jObject)
		{
			return jObject.Json.ToObject<T>();
		}
	}
}
