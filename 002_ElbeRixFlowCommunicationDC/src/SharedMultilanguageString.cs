/*
 * Text held as a list of translations, each tagged with a language code; both constructors make
 * sure the list exists.
 */
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedMultilanguageString
	{
		public SharedMultilanguageString()
		{
			Translations = new List<SharedTranslation>();
		}

		/// <summary>
		/// Starts the list with exactly one translation. Nothing here rejects duplicate language
		/// codes, so later Add calls can repeat a code.
		/// </summary>
		public SharedMultilanguageString(string languageCode, string text)
		{
			Translations = new List<SharedTranslation>();
			Translations.Add(new SharedTranslation
			{
				LanguageCode = languageCode,
				Value = text
			});
		}

		public List<SharedTranslation> Translations { get; set; }
	}
}
