// Stand-in for the maker's framework: extensions on strings.
namespace ElbeRix.Framework.Util
{
	public static class StringExtensions
	{
		/// <summary>
		/// The first letter or digit of each word, in the case written; empty for null.
		/// </summary>
		public static string Acronym(this string value)
		{
			var words = (value ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			return new string(words.Select(word => word.FirstOrDefault(char.IsLetterOrDigit)).Where(c => c != default(char)).ToArray());
		}

		public static string IfNullOrEmpty(this string value, string fallback)
		{
			return string.IsNullOrEmpty(value) ? fallback : value;
		}
	}
}
