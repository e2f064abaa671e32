namespace ElbeRix.Flow.Engine.Runtime.Step
{
	public class PinnedStepInstance : WorkflowStepInstance
	{
		public int BackgroundColorIndex { get; set; }
		public string IconStringName { get; set; }
		public IEnumerable<InteractionItem> InteractionItems { get; set; }
	}
}
