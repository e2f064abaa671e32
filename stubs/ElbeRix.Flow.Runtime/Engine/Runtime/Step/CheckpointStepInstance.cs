// Stand-in for the maker's workflow engine: a point the job has reached for good; it cannot move back past it.
namespace ElbeRix.Flow.Engine.Runtime.Step
{
	public class CheckpointStepInstance : WorkflowStepInstance
	{
		internal CheckpointStepInstance(Workflow workflow, StepDefinition definition) : base(workflow, definition) { }

		public string Title => Definition.Title;
		public string Text => Definition.Text;
	}
}
