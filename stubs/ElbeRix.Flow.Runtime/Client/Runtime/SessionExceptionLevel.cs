// Stand-in for the maker's client runtime: how bad a SessionException is.
namespace ElbeRix.Flow.Client.Runtime
{
	public enum SessionExceptionLevel
	{
		User,
		MustLogout,
	}
}
