// Stand-in for the maker's workflow engine: a step whose items stay on screen beside the following steps.
namespace ElbeRix.Flow.Engine.Runtime.Step
{
	/// <summary>The job goes on past a pinned step at once; its items stay editable.</summary>
	public class PinnedStepInstance : WorkflowStepInstance
	{
		internal PinnedStepInstance(Workflow workflow, StepDefinition definition) : base(workflow, definition) { }

		public IEnumerable<InteractionItem> InteractionItems => Items;
		public string IconStringName => Definition.IconString;
		public int BackgroundColorIndex => Definition.ColorIndex;
	}
}
