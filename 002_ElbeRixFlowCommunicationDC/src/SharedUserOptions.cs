/*
 * Holds a user's option settings, here only a language code.
 */
namespace ElbeRix.Flow.Communication.DC
{
	public class SharedUserOptions
	{
		public string LanguageCode { get; set; }
	}
}
