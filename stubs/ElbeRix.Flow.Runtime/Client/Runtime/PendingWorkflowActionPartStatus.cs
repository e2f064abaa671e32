// Stand-in for the maker's client runtime: where one part of a queued result stands.
namespace ElbeRix.Flow.Client.Runtime
{
	public enum PendingWorkflowActionPartStatus
	{
		Pending,
		Done,
		Error,
	}
}
