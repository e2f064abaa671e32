/*
 * Designer-side header of a workflow version. It holds identity and version, the seed version and
 * key name, the roles that may start the workflow, swimlane and offline-lane flags, suitcase
 * versions, the workflow name, the names of the start-parameter and output schema variables,
 * predefined input, table mode and application package. Compared with SharedWorkflowHeader it has
 * no theme color, icon, title or description, and it adds the name, schema and input fields. A
 * full constructor sets everything at once.
 */
using ElbeRix.Flow.Communication.DC.Administration;
using ElbeRix.Flow.Communication.DC.Archive;
using ElbeRix.Framework.Json.BackwordCompatibility;
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedDesignerWorkflowHeader
	{

		/// <summary>
		/// Defaults CanBeStartedWithoutParameters to true for headers created this way; every list
		/// and reference property stays null.
		/// </summary>
		public SharedDesignerWorkflowHeader()
		{
			CanBeStartedWithoutParameters = true;
		}

		/// <summary>
		/// Unlike the parameterless constructor, this one takes CanBeStartedWithoutParameters from
		/// the caller, and it stores both lists as given, so a null roles or
		/// suitcaseVersionIdentifiers argument stays null.
		/// </summary>
		public SharedDesignerWorkflowHeader(
			Guid identity,
			Guid version,
			Guid seedVersionOrEmpty,
			string seedKeyName,
			List<string> roles,
			bool hasSwimlanes,
			bool canBeStartedWithoutParameters,
			List<Guid> suitcaseVersionIdentifiers,
			bool startsInOfflineLane,
			string workflowName,
			string startParametersSchemaVariable,
			string outputVariableCollectionSchemaVariable,
			SharedPredefinedWorkflowInput predefinedWorkflowInput,
			bool useSQLiteTables,
			Guid applicationPackageId)
		{
			Identity = identity;
			Version = version;
			SeedWorkflowVersionOrEmpty = seedVersionOrEmpty;
			SeedKeyName = seedKeyName;
			RolesWhichCanStartWorkflow = roles;
			HasSwimlanes = hasSwimlanes;
			SuitcaseVersionIdentifiers = suitcaseVersionIdentifiers;
			CanBeStartedWithoutParameters = canBeStartedWithoutParameters;
			StartsInOfflineLane = startsInOfflineLane;
			WorkflowName = workflowName;
			StartParametersSchemaVariable = startParametersSchemaVariable;
			OutputVariableCollectionSchemaVariable = outputVariableCollectionSchemaVariable;
			PredefinedWorkflowInput = predefinedWorkflowInput;
			UseSQLiteTables = useSQLiteTables;
			ApplicationPackageId = applicationPackageId;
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
		/// <summary>
		/// Spelled with a lowercase d, unlike ApplicationPackageID on SharedWorkflowHeader, so code
		/// that matches property names case-sensitively will not pair these two.
		/// </summary>
		public Guid ApplicationPackageId { get; set; }
		public string WorkflowName { get; set; }
		public string StartParametersSchemaVariable { get; set; }
		public string OutputVariableCollectionSchemaVariable { get; set; }
		public SharedPredefinedWorkflowInput PredefinedWorkflowInput { get; set; }
		public bool UseSQLiteTables { get; set; }
	}
}
