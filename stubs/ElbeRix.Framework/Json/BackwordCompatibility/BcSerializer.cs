namespace ElbeRix.Framework.Json.BackwordCompatibility
{
	public static class BcSerializer
	{
		public static T DeserializeArchive<T>(BcJObject jObject) { throw new NotImplementedException(); }
	}
}
