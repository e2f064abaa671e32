namespace ElbeRix.Flow.Client.Runtime
{
	public class UserWorkflowExecution
	{
	}
}
