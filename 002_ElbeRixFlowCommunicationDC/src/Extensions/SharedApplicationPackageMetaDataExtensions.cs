/*
 * Reads one entry from a shared application package's metadata dictionary and maps missing data to
 * fixed fallback strings.
 */
namespace ElbeRix.Flow.Communication.DC.Extensions
{
    using ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration;

    public static class SharedApplicationPackageMetaDataExtensions
    {
        public static string GetMetaDataValue(this SharedApplicationPackageMetaData sharedApplicationPackageMetaData, string metaDataKey)
        {
            var applicationMetaData = sharedApplicationPackageMetaData?.ApplicationMetaData;
            // A null package or a null dictionary both give an empty string.
            if (applicationMetaData == null)
            {
                return string.Empty;
            }

            // A dictionary that exists but lacks the key gives "0", so callers cannot tell an
            // absent key from a stored "0".
            return applicationMetaData.ContainsKey(metaDataKey) == false ? "0" : sharedApplicationPackageMetaData.ApplicationMetaData[metaDataKey];
        }
    }
}
