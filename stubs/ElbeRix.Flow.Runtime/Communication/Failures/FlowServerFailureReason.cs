// Stand-in for the maker's client runtime: why the Flow server refused a call.
namespace ElbeRix.Flow.Communication.Failures
{
	public enum FlowServerFailureReason
	{
		/// <summary>Another sitting of the user holds the lock: this sitting is inactive.</summary>
		UserDoesNotHaveLock,
		/// <summary>The sitting is unknown or logged out.</summary>
		InvalidSitting,
		/// <summary>The user's input was refused (wrong password, result refused, ...).</summary>
		UserError,
		NotFound,
		ServerError,
	}
}
