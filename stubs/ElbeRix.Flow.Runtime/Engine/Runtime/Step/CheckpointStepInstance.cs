namespace ElbeRix.Flow.Engine.Runtime.Step
{
	public class CheckpointStepInstance : WorkflowStepInstance
	{
		public string Text { get; set; }
		public string Title { get; set; }
	}
}
