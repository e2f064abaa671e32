/*
 * Client-facing header of a workflow version. It holds identity and version, seed, theme color,
 * icon, multilingual title and description, start roles, swimlane and offline-lane flags, suitcase
 * versions, table mode and application package. Both constructors make SuitcaseVersionIdentifiers
 * a list, though the setter can still assign null later. All other values, including the roles
 * list, are stored exactly as passed.
 */
using System;
using System.Collections.Generic;
using ElbeRix.Coding;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedWorkflowHeader
	{
		/// <summary>
		/// Unlike SharedDesignerWorkflowHeader, this parameterless constructor does not default
		/// CanBeStartedWithoutParameters to true, so here it starts as false.
		/// </summary>
		public SharedWorkflowHeader()
		{
			SuitcaseVersionIdentifiers = new List<Guid>();
		}

		/// <summary>
		/// The argument order differs from the designer header's constructor: here
		/// suitcaseVersionIdentifiers comes before canBeStartedWithoutParameters, and themeColor,
		/// iconIdentifier, title and description come in after seedKeyName.
		/// </summary>
		public SharedWorkflowHeader(
			Guid identity,
			Guid version,
			Guid seedVersionOrEmpty,
			string seedKeyName,
			string themeColor,
			string iconIdentifier,
			SharedMultilanguageString title,
			SharedMultilanguageString description,
			List<string> roles,
			bool hasSwimlanes,
			List<Guid> suitcaseVersionIdentifiers,
			bool canBeStartedWithoutParameters,
			bool startsInOfflineSwimlane,
			bool useSQLiteTables,
			Guid applicationPackageId)
		{
			Identity = identity;
			Version = version;
			SeedKeyName = seedKeyName;
			SeedWorkflowVersionOrEmpty = seedVersionOrEmpty;
			ThemeColor = themeColor;
			IconIdentifier = iconIdentifier;
			Title = title;
			Description = description;
			RolesWhichCanStartWorkflow = roles;
			HasSwimlanes = hasSwimlanes;
			// A null argument becomes an empty list, so readers can enumerate suitcase versions
			// without a null check.
			SuitcaseVersionIdentifiers = suitcaseVersionIdentifiers ?? new List<Guid>();
			CanBeStartedWithoutParameters = canBeStartedWithoutParameters;
			StartsInOfflineLane = startsInOfflineSwimlane;
			UseSQLiteTables = useSQLiteTables;
			ApplicationPackageID = applicationPackageId;
		}

		public List<Guid> SuitcaseVersionIdentifiers { get; set; }

		public Guid Identity { get; set; }

		public Guid Version { get; set; }

		public Guid SeedWorkflowVersionOrEmpty { get; set; }

		public string SeedKeyName { get; set; }

		public List<string> RolesWhichCanStartWorkflow { get; set; }

		public bool HasSwimlanes { get; set; }

		public bool CanBeStartedWithoutParameters { get; set; }

		public bool StartsInOfflineLane { get; set; }

		public string ThemeColor { get; set; }

		public string IconIdentifier { get; set; }

		public SharedMultilanguageString Title { get; set; }

		public SharedMultilanguageString Description { get; set; }

		public bool UseSQLiteTables { get; set; }

		public Guid ApplicationPackageID { get; set; }
	}
}
