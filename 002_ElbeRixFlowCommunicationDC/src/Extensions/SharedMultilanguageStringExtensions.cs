/*
 * Turns a SharedMultilanguageString into flat text and back, picks a translation for a language,
 * and trims the translation list. In the flat text, codes and values alternate as fields joined by
 * ';'. Any ';' inside a field is swapped for U+2600 so a split still pairs fields correctly. All
 * the lookup helpers call one private method; they differ only in the fallback value and in
 * whether the first translation may stand in.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeRix.Flow.Communication.DC.Extensions
{
    public static class SharedMultilanguageStringExtensions
    {
        public static String ToSimpleString(this SharedMultilanguageString sharedString)
        {
            var translations = new List<String>();
            foreach (var translation in sharedString.Translations)
            {
                var languageCode = (!String.IsNullOrEmpty(translation.LanguageCode) ?
                translation.LanguageCode.Replace(';', '\u2600') :
                string.Empty);

                var value = (!String.IsNullOrEmpty(translation.Value) ?
                translation.Value.Replace(';', '\u2600') :
                string.Empty);

                translations.Add(languageCode + ";" + value);
            }

            return String.Join(";", translations);
        }

        /// <summary>
        /// Reads the fields two at a time as code and value and restores ';'. With an odd number of
        /// fields, the last code gets an empty value. An empty input gives one translation with an
        /// empty code and value.
        /// </summary>
        public static SharedMultilanguageString FromSimpleString(this String simpleString)
        {
            var sharedString = new SharedMultilanguageString();

            var parts = simpleString.Split(';');

            for (var i = 0; i < parts.Length; i += 2)
            {
                var languageCode = parts[i].Replace('\u2600', ';');
                var value = (parts.Length > i + 1 ? parts[i + 1].Replace('\u2600', ';') : string.Empty);
                sharedString.Translations.Add(new SharedTranslation
                {
                    LanguageCode = languageCode,
                    Value = value
                });
            }

            return sharedString;            
        }

        /// <summary>
        /// Falls back to defaultValue when the code is missing and never uses the first
        /// translation; the next four methods vary only the default and the first flag.
        /// </summary>
        public static string LanguageOrDefaultValue(this SharedMultilanguageString languageString, string languageCode, string defaultValue)
        {
            return languageString.LanguageOrFirstOrDefault(languageCode, defaultValue, false);
        }

        public static String LanguageOrNullValue(this SharedMultilanguageString languageString, String languageCode)
        {
            return languageString.LanguageOrFirstOrDefault(languageCode, null, false);
        }

        public static string LanguageOrFirstOrDefaultValue(this SharedMultilanguageString languageString, string languageCode, string defaultValue)
        {
            return languageString.LanguageOrFirstOrDefault(languageCode, defaultValue, true);
        }

        public static string LanguageOrFirstOrEmptyValue(this SharedMultilanguageString languageString, string languageCode)
        {
            return languageString.LanguageOrFirstOrDefault(languageCode, string.Empty, true);
        }

        public static string LanguageOrEmptyValue(this SharedMultilanguageString languageString, string languageCode)
        {
            return languageString.LanguageOrFirstOrDefault(languageCode, string.Empty, false);
        }

        /// <summary>
        /// A null string, a null list or an empty list gives defaultValue. Otherwise an exact,
        /// case-sensitive code match wins, even if its value is null or empty. Failing that, the
        /// first translation is used only when first is true and its value is non-empty. Example:
        /// for (en, "Hi"), (de, "Hallo") and code "fr", the result is "Hi" with first set and
        /// defaultValue without it; "EN" does not match "en".
        /// </summary>
        private static string LanguageOrFirstOrDefault(this SharedMultilanguageString languageString, string languageCode, string defaultValue, bool first)
        {
            if (languageString?.Translations == null || !languageString.Translations.Any())
            {
                return defaultValue;
            }

            var translation = languageString.Translations.FirstOrDefault(t => t.LanguageCode == languageCode);
            if (translation != null)
            {
                return translation.Value;
            }

            var firstVal = languageString.Translations.First();

            if (!first || string.IsNullOrEmpty(firstVal.Value))
            {
                return defaultValue;
            }

            return firstVal.Value;
        }

        /// <summary>
        /// Leaves exactly the codes in languageCodes, compared ignoring case. A missing code is
        /// appended with no value, and every other translation is then removed. Kept entries keep
        /// their order and values. An empty list removes all translations. A repeated code is added
        /// once, because each check sees the earlier additions. Existing codes must be non-null.
        /// </summary>
        public static void FilterAndExtendWithLanguages(this SharedMultilanguageString languageString, IEnumerable<string> languageCodes)
        {
            if (languageCodes == null) return;

            foreach (var languageCode in languageCodes)
            {
                if (!languageString.Translations.Any(x => x.LanguageCode.Equals(languageCode, StringComparison.OrdinalIgnoreCase)))
                {
                    languageString.Translations.Add(new SharedTranslation { LanguageCode = languageCode, });
                }
            }

            languageString.Translations.RemoveAll(t => !languageCodes.Contains(t.LanguageCode, StringComparer.OrdinalIgnoreCase));
        }
    }
}
