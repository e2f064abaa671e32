/*
 * Seed for starting an execution: a workflow header, a key and packed seed data. Both constructors
 * store values as given, and the parameterless one leaves all three null.
 */
namespace ElbeRix.Flow.Communication.DC
{
	public class SharedExecutionSeed
	{
		public SharedExecutionSeed()
		{
		}

		public SharedExecutionSeed(SharedWorkflowHeader workflowHeader, PackedContent seedTrinkets, string key)
		{
			WorkflowHeader = workflowHeader;
			SeedTrinkets = seedTrinkets;
			Key = key;
		}

		public string Key { get; set; }

		public SharedWorkflowHeader WorkflowHeader { get; set; }

		public PackedContent SeedTrinkets { get; set; }
	}
}
