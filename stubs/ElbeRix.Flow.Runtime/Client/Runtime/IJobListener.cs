namespace ElbeRix.Flow.Client.Runtime
{
	public interface IJobListener
	{
		void OnEnteredStep(WorkflowStepInstance step);
		void OnExitedStep(WorkflowStepInstance step);
		void OnBacktrack(IEnumerable<WorkflowStepInstance> steps);
		void OnFinished(RecordTrinket resultOrNull, Guid nextWorkflowOrEmpty);
		void OnHandover();
	}
}
