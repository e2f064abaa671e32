/*
 * Pairs a workflow header with the whole workflow, serialized as a string.
 */
namespace ElbeRix.Flow.Communication.DC
{
	public class SharedWorkflowEnvelope
	{
		public SharedWorkflowHeader Header { get; set; }

		public string SerializedWorkflow { get; set; }
	}
}
