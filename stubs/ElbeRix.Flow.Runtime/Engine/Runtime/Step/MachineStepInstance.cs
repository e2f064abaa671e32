// Stand-in for the maker's workflow engine: a step the system does on its own; the client shows its message meanwhile.
namespace ElbeRix.Flow.Engine.Runtime.Step
{
	public class MachineStepInstance : WorkflowStepInstance
	{
		internal MachineStepInstance(Workflow workflow, StepDefinition definition) : base(workflow, definition) { }

		public string ClientMessage => Definition.ClientMessage;
	}
}
