/*
 * Reads and writes named string entries in the metadata's ApplicationMetaData dictionary. Most
 * accessors go through GetApplicationMetaDataOrDefault and SetStringApplicationMetaData, which
 * treat a null metadata or null dictionary as having no entries: reads return the caller's default
 * and writes do nothing. Typed getters parse the stored strings, and multilanguage getters convert
 * them with FromSimpleString. ReplaceColorWithColorIndex moves a stored BackgroundColor value into
 * a BackgroundColorIndex entry and then drops the old key.
 */
using System.Globalization;
using ElbeRix.Flow.Communication.DC.Administration;
using ElbeRix.Flow.Communication.DC.WorkflowAdministration;
using ElbeRix.Framework.Predefined;
using ElbeRix.Framework.Util;

namespace ElbeRix.Flow.Communication.DC.Extensions
{
    public static class SharedFlowServerObjectMetaDataExtensions
    {
        public static string GetDefaultApplicationShortName(this SharedFlowServerObjectMetaData metaData)
        {
            var acronym = metaData?.Name.Acronym();

            // A null or empty acronym, including a null metaData, falls back to "APP"; otherwise
            // the acronym is upper-cased.
            return !string.IsNullOrEmpty(acronym) ? acronym.ToUpper() : "APP";
        }
        // Translates legacy color string into a hexcode index. Also removes the legacy color string
        public static void ReplaceColorWithColorIndex(this SharedFlowServerObjectMetaData metaData)
        {
            if (metaData?.ApplicationMetaData == null)
                return;

            if (metaData.ApplicationMetaData.ContainsKey("BackgroundColorIndex"))
            {
                // A failed parse leaves index at 0, so an unparsable, zero or negative stored
                // index counts as unset and is recomputed below; only a positive index stops the
                // migration.
                int.TryParse(metaData.ApplicationMetaData["BackgroundColorIndex"], out int index);

                if (index > 0)
                    return;
            }

            var colorName = metaData.ApplicationMetaData.ContainsKey("BackgroundColor") ? metaData.ApplicationMetaData["BackgroundColor"] ?? string.Empty : string.Empty;
            // A missing or null BackgroundColor is looked up as an empty string.
            var colorIndex = Constant.ColorHexCodes.IndexOf(colorName);

            // Any negative lookup result is stored as 0, so after this call BackgroundColorIndex
            // always holds a non-negative number.
            metaData.ApplicationMetaData["BackgroundColorIndex"] = System.Math.Max(colorIndex, 0).ToString();

            metaData.ApplicationMetaData.Remove("BackgroundColor");
        }

        public static SharedMultilanguageString GetTitleOrNull(this SharedFlowServerObjectMetaData metaData)
        {
            return metaData.GetMultilanguageStringApplicationMetaData("ApplicationName");
        }

        public static SharedMultilanguageString GetDescriptionOrNull(this SharedFlowServerObjectMetaData metaData)
        {
            return metaData.GetMultilanguageStringApplicationMetaData("ApplicationShortDescription");
        }

        public static string GetApplicationShortNameOrNull(this SharedFlowServerObjectMetaData metaData)
        {
            return metaData.GetApplicationMetaDataOrDefault("ApplicationShortName", null);
        }
        public static void SetApplicationShortName(this SharedFlowServerObjectMetaData metaData, string value)
        {
            metaData.SetStringApplicationMetaData("ApplicationShortName", value);
        }

        public static string GetProcessIdTemplateOrNull(this SharedFlowServerObjectMetaData metaData)
        {
            return metaData.GetApplicationMetaDataOrDefault("ProcessIdTemplate", null);
        }
        public static void SetProcessIdTemplate(this SharedFlowServerObjectMetaData metaData, string value)
        {
            metaData.SetStringApplicationMetaData("ProcessIdTemplate", value);
        }

        public static string GetIconOrStringEmpty(this SharedFlowServerObjectMetaData metaData)
        {
            return metaData.GetApplicationMetaDataOrDefault("IconStringName", string.Empty);
        }

        public static double GetOfflineUpdateInterval(this SharedFlowServerObjectMetaData metaData)
        {
            // A missing key reads as 0; the invariant culture makes "1.5" parse the same under
            // every locale, and a non-numeric stored value throws.
            return double.Parse(metaData.GetApplicationMetaDataOrDefault("OfflineUpdateInterval", "0"), CultureInfo.InvariantCulture);
        }
        public static bool GetShouldParticipateInMonitoring(this SharedFlowServerObjectMetaData metaData)
        {
            // bool.Parse accepts "true" or "false" in any letter case and throws on anything else;
            // a missing key reads as false.
            return bool.Parse(metaData.GetApplicationMetaDataOrDefault("ParticipateInMonitoring", "false"));
        }

        public static int GetBackgroundColorIndex(this SharedFlowServerObjectMetaData metaData)
        {
            // A missing key reads as 0, the same value the color migration stores when no color
            // matches.
            return int.Parse(metaData.GetApplicationMetaDataOrDefault("BackgroundColorIndex", "0"), CultureInfo.InvariantCulture);
        }

        public static void SetApplicationCreatedBy(this SharedFlowServerObjectMetaData metaData, string creator)
        {
            if (metaData?.ApplicationMetaData == null)
                return;

            metaData.ApplicationMetaData["CreatedBy"] = creator;
        }

        public static void SetApplicationCreatedDate(this SharedFlowServerObjectMetaData metaData)
        {
            if (metaData?.ApplicationMetaData == null)
                return;

            // Only today's date is stored, formatted as day, abbreviated month and four-digit
            // year, with the month name taken from the current culture.
            metaData.ApplicationMetaData["CreatedDate"] = System.DateTime.Today.ToString("d MMM yyyy");
        }

        private static SharedMultilanguageString GetMultilanguageStringApplicationMetaData(this SharedFlowServerObjectMetaData metaData, string appMetaDataKey)
        {
            var value = metaData.GetApplicationMetaDataOrDefault(appMetaDataKey, null);

            // A missing key gives null rather than an empty multilanguage string.
            return value != null
                ? value.FromSimpleString()
                : null;
        }

        private static string GetApplicationMetaDataOrDefault(this SharedFlowServerObjectMetaData metaData, string appMetaDataKey, string defaultValue)
        {
            if (metaData?.ApplicationMetaData == null)
                return defaultValue;

            // A key that is present with a null value returns that null, not the default.
            return !metaData.ApplicationMetaData.ContainsKey(appMetaDataKey)
                ? defaultValue
                : metaData.ApplicationMetaData[appMetaDataKey];
        }

        private static void SetStringApplicationMetaData(this SharedFlowServerObjectMetaData metaData, string appMetaDataKey, string appMetaDataValue)
        {
            if (metaData?.ApplicationMetaData == null)
                return;

            metaData.ApplicationMetaData[appMetaDataKey] = appMetaDataValue;
        }
    }
}
