// Stand-in for the maker's workflow engine: the step of the definition that a step instance is of.
namespace ElbeRix.Flow.Engine.Runtime.Step
{
	public class WorkflowStep
	{
		internal WorkflowStep(Guid identity)
		{
			Identity = identity;
		}

		/// <summary>The same for every instance of the step.</summary>
		public Guid Identity { get; }
	}
}
