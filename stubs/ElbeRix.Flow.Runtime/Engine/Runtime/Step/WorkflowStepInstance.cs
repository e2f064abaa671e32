// Stand-in for the maker's workflow engine: one entry of a job's trail, a step as the job entered it.
namespace ElbeRix.Flow.Engine.Runtime.Step
{
	/// <summary>
	/// An instance of this class itself is the start of the workflow, the first entry of every
	/// trail; the other kinds are its subclasses.
	/// </summary>
	public class WorkflowStepInstance
	{
		internal WorkflowStepInstance(Workflow workflow, StepDefinition definitionOrNull)
		{
			Definition = definitionOrNull;
			Step = new WorkflowStep(EngineJson.Identity(workflow.Identity, definitionOrNull?.Id));
		}

		/// <summary>New for every instance.</summary>
		public Guid Identity { get; internal set; } = Guid.NewGuid();
		public WorkflowStep Step { get; }
		public DateTime Timestamp { get; internal set; } = DateTime.Now;

		/// <summary>Null for the start.</summary>
		internal StepDefinition Definition { get; }

		/// <summary>The items the step shows (user and pinned steps).</summary>
		internal List<InteractionItem> Items { get; set; } = new List<InteractionItem>();

		/// <summary>The job has left the step.</summary>
		internal bool Exited { get; set; }

		public bool IsUser() => this is UserStepInstance;
		public bool IsMachine() => this is MachineStepInstance;
		public bool IsPinned() => this is PinnedStepInstance;
		public bool IsJoin() => this is JoinStepInstance;
		public bool IsCheckpoint() => this is CheckpointStepInstance;
		public UserStepInstance AsUser() => (UserStepInstance)this;
		public MachineStepInstance AsMachine() => (MachineStepInstance)this;
		public PinnedStepInstance AsPinned() => (PinnedStepInstance)this;
		public JoinStepInstance AsJoin() => (JoinStepInstance)this;
		public CheckpointStepInstance AsCheckpoint() => (CheckpointStepInstance)this;

		/// <summary>
		/// The exit the job leaves by (null: the workflow finishes). Other steps than user steps
		/// take the first exit whose condition holds for the job's values.
		/// </summary>
		internal virtual ExitDefinition ExitOrNull(IDictionary<string, string> values)
		{
			return Definition.Exits.FirstOrDefault(e => e.When == null || values.TryGetValue(e.When, out var value) && value == e.Is);
		}

		internal static WorkflowStepInstance Create(Workflow workflow, StepDefinition definition)
		{
			switch (definition.Kind)
			{
				case StepKind.User: return new UserStepInstance(workflow, definition);
				case StepKind.Machine: return new MachineStepInstance(workflow, definition);
				case StepKind.Pinned: return new PinnedStepInstance(workflow, definition);
				case StepKind.Join: return new JoinStepInstance(workflow, definition);
				default: return new CheckpointStepInstance(workflow, definition);
			}
		}
	}
}
