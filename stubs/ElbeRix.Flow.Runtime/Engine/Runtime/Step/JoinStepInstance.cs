// Stand-in for the maker's workflow engine: a step that holds the job until work of other users is done.
namespace ElbeRix.Flow.Engine.Runtime.Step
{
	/// <summary>
	/// Holds the job until the server has more finished executions of the awaited workflow than
	/// when the job entered the step.
	/// </summary>
	public class JoinStepInstance : WorkflowStepInstance
	{
		internal JoinStepInstance(Workflow workflow, StepDefinition definition) : base(workflow, definition) { }

		/// <summary>The server's count of finished executions of the awaited workflow when the job entered the step.</summary>
		internal int FinishedBefore { get; set; }

		internal bool IsOnHold { get; set; }

		/// <summary>Asks the server again (the answer is a JSON number).</summary>
		internal void Refresh(RuntimeSession session)
		{
			IsOnHold = FinishedCount(session) <= FinishedBefore;
		}

		internal int FinishedCount(RuntimeSession session)
		{
			return int.Parse(session.CallServer("engine/FinishedCount?WORKFLOW=" + Definition.WaitsFor, null));
		}
	}
}
