// Stand-in for the maker's client runtime: a sub-workflow execution about to become a job.
namespace ElbeRix.Flow.Client.Runtime
{
	public class UserWorkflowExecution
	{
		internal UserWorkflowExecution(Workflow workflow, Guid executionIdentity, Guid parentIdentity, ITrinketSpace startValues)
		{
			Workflow = workflow;
			ExecutionIdentity = executionIdentity;
			ParentIdentity = parentIdentity;
			StartValues = startValues;
		}

		internal Workflow Workflow { get; }
		internal Guid ExecutionIdentity { get; }
		internal Guid ParentIdentity { get; }
		internal ITrinketSpace StartValues { get; }

		/// <summary>The sub-task it runs for, and the item it runs for (or empty).</summary>
		internal Guid SubTaskIdentity { get; set; }
		internal Guid ErrandIdentity { get; set; }
	}
}
