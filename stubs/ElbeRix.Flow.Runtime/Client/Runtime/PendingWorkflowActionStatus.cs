// Stand-in for the maker's client runtime: where a queued result stands.
namespace ElbeRix.Flow.Client.Runtime
{
	public enum PendingWorkflowActionStatus
	{
		/// <summary>Waiting to be sent.</summary>
		Pending,
		New = Pending,
		/// <summary>Accepted by the server.</summary>
		Done,
		/// <summary>Refused by the server.</summary>
		Error,
		Failed = Error,
	}
}
