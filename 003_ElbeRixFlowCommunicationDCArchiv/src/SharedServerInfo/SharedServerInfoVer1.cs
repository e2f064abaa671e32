/*
 * Describes a server installation as plain data: name, languages, help contacts, translations,
 * address and version details, with two small nested types for language entries and assembly
 * version parts. A static method rebuilds an instance from an archived JSON object by handing it
 * straight to the shared serializer.
 */
using ElbeRix.Framework.Json.BackwordCompatibility;
using System;

using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC.Archive.SharedServerInfo
{
    public class SharedServerInfoVer1
    {

        public string InstallationName { get; set; }

        public List<SharedServerInfoVer1SharedLanguageEquivalent> Languages { get; set; }

        public string HelpLink { get; set; }

        public string HelpLinkDescription { get; set; }

        public string HelpEmailAddress { get; set; }

        public string TranslationsXml { get; set; }

        public string ServerAddress { get; set; }

        public SharedServerInfoVer1NcAssemblyVersionEquivalent NcAssemblyVersion { get; set; }

        public string Version { get; set; }

        /// <summary>
        /// These four position fields are set independently of Version; nothing in this class
        /// derives them from that string or checks that they agree.
        /// </summary>
        public int VersionFirstPosition { get; set; }

        public int VersionSecondPosition { get; set; }

        public int VersionThirdPosition { get; set; }

        public int VersionFourthPosition { get; set; }
        public static SharedServerInfoVer1 GetFromPreviousVersion(BcJObject jObject)
        {
            return BcSerializer.DeserializeArchive<SharedServerInfoVer1>(jObject);

        }
    }

    public class SharedServerInfoVer1SharedLanguageEquivalent
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public class SharedServerInfoVer1NcAssemblyVersionEquivalent
    {
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Build { get; set; }
        public int Revision { get; set; }
    }

}
