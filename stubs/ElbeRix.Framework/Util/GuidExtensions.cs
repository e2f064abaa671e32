// Stand-in for the maker's framework: extensions on Guid.
namespace ElbeRix.Framework.Util
{
	public static class GuidExtensions
	{
		/// <summary>
		/// The 16 bytes in URL- and file-name-safe base64 without padding: 22 characters.
		/// </summary>
		public static string ToShortGuid(this Guid value)
		{
			return Convert.ToBase64String(value.ToByteArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_');
		}
	}
}
