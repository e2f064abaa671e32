namespace ElbeRix.Framework.Util
{
	public static class StringExtensionsUnnamed
	{
		public static string Acronym(this string value) { throw new NotImplementedException(); }
		public static string IfNullOrEmpty(this string value, string fallback) { throw new NotImplementedException(); }
	}
}
