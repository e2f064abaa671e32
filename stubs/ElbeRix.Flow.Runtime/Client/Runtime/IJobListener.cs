// Stand-in for the maker's client runtime: what a job tells the screen that moves it.
namespace ElbeRix.Flow.Client.Runtime
{
	public interface IJobListener
	{
		void OnEnteredStep(WorkflowStepInstance step);
		void OnExitedStep(WorkflowStepInstance step);

		/// <summary>The job went back; these step instances were undone.</summary>
		void OnBacktrack(IEnumerable<WorkflowStepInstance> steps);

		void OnFinished(RecordTrinket resultOrNull, Guid nextWorkflowOrEmpty);

		/// <summary>The job went to the server for another user.</summary>
		void OnHandover();
	}
}
