/*
 * A single translated value paired with its language code.
 */
namespace ElbeRix.Flow.Communication.DC
{
	public class SharedTranslation
	{
		public string LanguageCode { get; set; }
		public string Value { get; set; }
	}
}
