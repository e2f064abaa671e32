namespace ElbeRix.Flow.Client.Runtime
{
	public enum PendingWorkflowActionStatus
	{
		Pending,
		Failed,
		Done,
		New,
		Error,
	}
}
