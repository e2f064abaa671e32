/*
 * Server information sent to clients, stored as version 2 of a backward-compatible object. It
 * covers the installation name, assembly version, server and authenticator addresses, languages,
 * help contacts, Azure sign-in settings, translations XML and features. When an earlier record is
 * read, GetFromPreviousVersion parses it through the archived version-1 type and maps it onto this
 * shape. Fields the old record does not supply get fixed values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeRix.Coding;
using ElbeRix.Flow.Communication.DC.Administration;
using ElbeRix.Flow.Communication.DC.Archive.SharedServerInfo;
using ElbeRix.Framework;
using ElbeRix.Framework.Json.BackwordCompatibility;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedServerInfo : BcObject
	{
		public SharedServerInfo()
		{
			// Stamps new instances as version 2, one above the version-1 layout read in
			// GetFromPreviousVersion.
			Version = 2;
		}

		public string InstallationName { get; set; }

		public NcAssemblyVersion NcAssemblyVersion { get; set; }

		public string ServerAddress { get; set; }
		public string WebAuthenticatorAddress { get; set; }

		public List<SharedLanguage> Languages { get; set; }
		public string HelpLink { get; set; }
		public string HelpLinkDescription { get; set; }
		public string HelpEmailAddress { get; set; }
		public string AzureClientId { get; set; }
		public string AzureTenant { get; set; }
		public bool AzureIncludeDomain { get; set; }

		public string TranslationsXml { get; set; }

		public string Features { get; set; }

		public override IBcSerializable GetFromPreviousVersion(BcJObject jObject)
		{
			var oldServerInfo = SharedServerInfoVer1.GetFromPreviousVersion(jObject);
			var assemblyVersionFromPositions = new NcAssemblyVersion
			{
				Major = oldServerInfo.VersionFirstPosition != 0 ? oldServerInfo.VersionFirstPosition : 6,
				Minor = oldServerInfo.VersionSecondPosition,
				Build = oldServerInfo.VersionThirdPosition,
				Revision = oldServerInfo.VersionFourthPosition
			};

			// If the old record has its own assembly version object, that object wins over the
			// separate fields, and its parts are copied into a new NcAssemblyVersion instead of
			// sharing the old instance.
			var assemblyVersion = oldServerInfo.NcAssemblyVersion == null ? assemblyVersionFromPositions : new NcAssemblyVersion
			{
				Major = oldServerInfo.NcAssemblyVersion.Major,
				Minor = oldServerInfo.NcAssemblyVersion.Minor,
				Build = oldServerInfo.NcAssemblyVersion.Build,
				Revision = oldServerInfo.NcAssemblyVersion.Revision
			};

			// The authenticator address is left null, the Azure ids are left empty and
			// AzureIncludeDomain stays false; none of these come from the old record. Features is
			// set to the local feature set. Languages are projected into new SharedLanguage
			// objects, so a null Languages list in the old record makes Select throw
			// ArgumentNullException.
			return new SharedServerInfo
			{
				InstallationName = oldServerInfo.InstallationName,
				ServerAddress = oldServerInfo.ServerAddress,
				WebAuthenticatorAddress = null,
				Languages =
					oldServerInfo.Languages.Select(
						l => new SharedLanguage { Name = l.Name, Code = l.Code }).ToList(),
				HelpLink = oldServerInfo.HelpLink,
				HelpLinkDescription = oldServerInfo.HelpLinkDescription,
				HelpEmailAddress = oldServerInfo.HelpEmailAddress,
				TranslationsXml = oldServerInfo.TranslationsXml,
				NcAssemblyVersion = assemblyVersion,
				AzureClientId = "",
				AzureTenant = "",
				Features = FeatureFlags.FeatureSet.Local.ToString(),
			};
		}
	}
}
