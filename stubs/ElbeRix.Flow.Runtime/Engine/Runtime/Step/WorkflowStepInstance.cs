namespace ElbeRix.Flow.Engine.Runtime.Step
{
	public class WorkflowStepInstance
	{
		public CheckpointStepInstance AsCheckpoint() { throw new NotImplementedException(); }
		public JoinStepInstance AsJoin() { throw new NotImplementedException(); }
		public MachineStepInstance AsMachine() { throw new NotImplementedException(); }
		public PinnedStepInstance AsPinned() { throw new NotImplementedException(); }
		public UserStepInstance AsUser() { throw new NotImplementedException(); }
		public Guid Identity { get; set; }
		public bool IsCheckpoint() { throw new NotImplementedException(); }
		public bool IsJoin() { throw new NotImplementedException(); }
		public bool IsMachine() { throw new NotImplementedException(); }
		public bool IsPinned() { throw new NotImplementedException(); }
		public bool IsUser() { throw new NotImplementedException(); }
		public StepUnnamed Step { get; set; }
		public DateTime Timestamp { get; set; }
	}
}
