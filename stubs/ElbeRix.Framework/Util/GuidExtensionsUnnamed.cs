namespace ElbeRix.Framework.Util
{
	public static class GuidExtensionsUnnamed
	{
		public static string ToShortGuid(this Guid value) { throw new NotImplementedException(); }
	}
}
