namespace ElbeRix.Flow.Client.Runtime
{
	public interface IJobListener
	{
	}
}
