namespace ElbeRix.Flow.Engine.Runtime.Step
{
	public class JoinStepInstance : WorkflowStepInstance
	{
	}
}
