namespace ElbeRix.Flow.Communication.Failures
{
	public enum FlowServerFailureReason
	{
		UserDoesNotHaveLock,
	}
}
