namespace ElbeRix.Flow.Client.Runtime
{
	public class Job
	{
		public bool CanCancel { get; set; }
		public bool CanMoveBackTo(UserStepInstance model) { throw new NotImplementedException(); }
		public bool CanMoveForward { get; set; }
		public void Cancel() { throw new NotImplementedException(); }
		public object ChildContextCreator { get; set; }
		public object CreateEmbeddedWorkflowSupplier(RuntimeSession runtimeSession) { throw new NotImplementedException(); }
		public Job CreateSubWorkflowJob(UserWorkflowExecution wfe, string text, string iconString) { throw new NotImplementedException(); }
		public Guid ExecutionIdentity { get; set; }
		public ITrinketSpace GetTrinketSpaceForCurrentStep() { throw new NotImplementedException(); }
		public bool IsAtBOW { get; set; }
		public bool IsOnHold { get; set; }
		public bool IsOngoing { get; set; }
		public IEnumerable<WorkflowStepInstance> MoveBack(UserStepInstance model) { throw new NotImplementedException(); }
		public void MoveForward(IJobListener executionViewModel) { throw new NotImplementedException(); }
		public void Pause() { throw new NotImplementedException(); }
		public Guid? ProcessIdentity { get; set; }
		public Task<bool> RefreshHoldStatus() { throw new NotImplementedException(); }
		public void SaveState() { throw new NotImplementedException(); }
		public string Title { get; set; }
		public IEnumerable<WorkflowStepInstance> Trail { get; set; }
		public IEnumerable<string> WorkflowIcons { get; set; }
		public Guid WorkflowIdentity { get; set; }

		// Seam for the runtime (RuntimeSession, menus, inbox); the engine side fills these.
		/// <summary>A new execution of a workflow, from its definition (RuntimeSession.GetWorkflowDefinition).</summary>
		internal static Job Start(RuntimeSession session, Guid workflowIdentity, Guid executionIdentity, ITrinketSpace startTrinketsOrNull) { throw new NotImplementedException(); }
		/// <summary>A job again from the JSON that GetStateJson wrote (a saved job, or one handed over through the server).</summary>
		internal static Job Restore(RuntimeSession session, string stateJson) { throw new NotImplementedException(); }
		internal string GetStateJson() { throw new NotImplementedException(); }
	}
}
