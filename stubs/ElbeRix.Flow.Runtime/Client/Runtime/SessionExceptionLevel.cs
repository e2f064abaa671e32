namespace ElbeRix.Flow.Client.Runtime
{
	public enum SessionExceptionLevel
	{
		User,
		MustLogout,
	}
}
