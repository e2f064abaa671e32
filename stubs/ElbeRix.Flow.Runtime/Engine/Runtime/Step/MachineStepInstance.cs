namespace ElbeRix.Flow.Engine.Runtime.Step
{
	public class MachineStepInstance : WorkflowStepInstance
	{
		public string ClientMessage { get; set; }
	}
}
