namespace ElbeRix.Flow.Client.Runtime
{
	public enum PendingWorkflowActionPartStatus
	{
		Error,
	}
}
