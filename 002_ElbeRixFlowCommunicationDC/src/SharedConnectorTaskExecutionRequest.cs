/*
 * Request to run one connector task of a specific workflow version. It carries an execution id, an
 * optional process id, two table flags and packed arguments that the receiver unpacks.
 */
using ElbeRix.Flow.Communication.DC.Authentication;
using ElbeRix.Framework.Serialization;
using System;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedConnectorTaskExecutionRequest
	{
		public Guid WorkflowIdentity { get; set; }

		public Guid WorkflowVersion { get; set; }

		public string ConnectorTaskId { get; set; }

		public string Password { get; set; }

		public Guid ExecutionId { get; set; }

		public Guid? ProcessId { get; set; }

		public bool UseTreasuresForTables { get; set; }
		public bool AllowSQLiteTables { get; set; }

		public PackedContent Arguments { get; set; }
	}
}
