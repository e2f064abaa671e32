// Stand-in for the maker's client runtime: a job, one execution of a workflow, walked step by step on this device.
using Newtonsoft.Json.Linq;

namespace ElbeRix.Flow.Client.Runtime
{
	/// <summary>
	/// The trail holds the start of the workflow and then every step instance entered, the
	/// current one last. Moving forward leaves the current step by its exit and enters steps until
	/// one waits for the user (a user step, or a join step on hold) or the workflow finishes.
	/// The job's values are its start values, overwritten by the outputs of the trail's items in
	/// order.
	/// </summary>
	public class Job
	{
		readonly RuntimeSession session;
		readonly Workflow workflow;
		readonly Dictionary<string, string> startValues;
		readonly List<WorkflowStepInstance> trail = new List<WorkflowStepInstance>();
		FilingAssistant filingAssistant;
		bool ended;

		Job(RuntimeSession session, Workflow workflow, Guid executionIdentity, ITrinketSpace startValuesOrNull)
		{
			this.session = session;
			this.workflow = workflow;
			ExecutionIdentity = executionIdentity;
			Title = workflow.Title;
			startValues = startValuesOrNull == null ? new Dictionary<string, string>()
				: startValuesOrNull.Names.ToDictionary(n => n, n => startValuesOrNull[n]?.ToString());
			trail.Add(new WorkflowStepInstance(workflow, null));
		}

		public Guid ExecutionIdentity { get; }
		public Guid WorkflowIdentity => workflow.Identity;
		public string Title { get; private set; }
		public IEnumerable<string> WorkflowIcons => workflow.Icons;

		/// <summary>A sub-workflow's job: the job it runs for, its sub-task there and the item it checks (or empty).</summary>
		internal Guid ParentIdentity { get; private set; }
		internal Guid SubTaskIdentity { get; private set; }
		internal Guid ErrandIdentity { get; private set; }

		/// <summary>The job a sub-workflow's job runs for; null for a job of its own.</summary>
		public Guid? ProcessIdentity => ParentIdentity == Guid.Empty ? (Guid?)null : ParentIdentity;

		public IEnumerable<WorkflowStepInstance> Trail => trail.ToList();

		WorkflowStepInstance Current => trail[trail.Count - 1];

		/// <summary>At the beginning of the workflow: no step entered yet.</summary>
		public bool IsAtBOW => trail.Count == 1;

		/// <summary>The user has done work in the job (left a user step), so it is kept rather than dropped.</summary>
		public bool IsOngoing => trail.Any(s => s.IsUser() && s.Exited);

		public bool IsOnHold => Current is JoinStepInstance join && join.IsOnHold;

		public bool CanCancel => !ended;

		public bool CanMoveForward => !ended && (Current is UserStepInstance user ? user.CanLeave : !IsOnHold);

		internal Dictionary<string, string> Values
		{
			get
			{
				var values = new Dictionary<string, string>(startValues);
				foreach (var output in OwnValues)
					values[output.Key] = output.Value;
				return values;
			}
		}

		/// <summary>The outputs of the trail's items, without the start values.</summary>
		IEnumerable<KeyValuePair<string, string>> OwnValues => trail.SelectMany(s => s.Items).SelectMany(i => i.Outputs);

		/// <summary>The job's files lie in their subsector of the session's job storage (beside the state entry, which bears the execution identity); they go when the session forgets the job.</summary>
		internal FilingAssistant FilingAssistant => filingAssistant ?? (filingAssistant = new FilingAssistant(session.JobStorage.Subsector(RuntimeSession.FilesSector(ExecutionIdentity))));

		public void MoveForward(IJobListener listener)
		{
			if (!CanMoveForward)
				return;
			var step = Current;
			while (true)
			{
				var exit = step.Definition == null ? new ExitDefinition { To = workflow.Steps[0].Id } : step.ExitOrNull(Values);
				step.Exited = true;
				listener.OnExitedStep(step);
				if (exit == null)
				{
					Finish(listener);
					return;
				}
				if (exit.Backtrack)
				{
					listener.OnBacktrack(MoveBack(trail.Last(s => s.Definition?.Id == exit.To)));
					return;
				}
				step = Enter(workflow.Step(exit.To));
				if (exit.Handover)
				{
					var state = GetStateJson();
					ended = true;
					session.JobEnded(this, state);
					listener.OnHandover();
					return;
				}
				listener.OnEnteredStep(step);
				if (step.IsUser() || IsOnHold)
					return;
			}
		}

		WorkflowStepInstance Enter(StepDefinition definition)
		{
			var step = WorkflowStepInstance.Create(workflow, definition);
			if (definition.Items != null)
				step.Items = EngineJson.Read<List<InteractionItem>>(definition.Items);
			var values = Values;
			for (var i = 0; i < step.Items.Count; i++)
			{
				var item = step.Items[i];
				if (item.Template.Identity == Guid.Empty)
					item.Template.Identity = EngineJson.Identity(workflow.Identity, definition.Id, i);
				item.Attach(this);
				if (item.Name != null && values.TryGetValue(item.Name, out var value))
					item.Fill(value);
			}
			if (step is JoinStepInstance join)
			{
				join.FinishedBefore = join.FinishedCount(session);
				join.IsOnHold = true;
			}
			trail.Add(step);
			return step;
		}

		void Finish(IJobListener listener)
		{
			var files = ParentIdentity == Guid.Empty ? FilesJson() : null;
			ended = true;
			var result = new RecordTrinket(Values.ToDictionary(v => v.Key, v => (Trinket)new StringTrinket(v.Value)));
			if (ParentIdentity != Guid.Empty)
			{
				session.GetRunningJob(ParentIdentity)?.SubTaskFinished(SubTaskIdentity, ErrandIdentity, OwnValues.GroupBy(v => v.Key).ToDictionary(g => g.Key, g => g.Last().Value));
				session.JobEnded(this, null);
			}
			else
			{
				var values = new StringWriter();
				new JsonTrinketSerializer(new JsonTrinketEngineConverter()).Serialize(result, values);
				session.JobFinished(this, new JObject
				{
					["WorkflowIdentity"] = WorkflowIdentity,
					["ExecutionIdentity"] = ExecutionIdentity,
					["Values"] = JObject.Parse(values.ToString()),
					["Files"] = files,
				}.ToString());
			}
			listener.OnFinished(result, workflow.NextWorkflow);
		}

		/// <summary>The contents of the files the items hold, by the items' names (the values hold the files' names).</summary>
		JObject FilesJson()
		{
			return new JObject(trail.SelectMany(s => s.Items).Where(i => i.Name != null && i.Files.Any()).GroupBy(i => i.Name)
				.Select(g => new JProperty(g.Key, new JArray(g.Last().Files.Select(f => new JObject { ["Name"] = f.Name, ["Content"] = f.Contents() })))));
		}

		void SubTaskFinished(Guid subTaskIdentity, Guid errandIdentity, IDictionary<string, string> values)
		{
			trail.SelectMany(s => s.Items).OfType<SubTaskListItem>().SelectMany(i => i.SubTasks)
				.FirstOrDefault(s => s.Identity == subTaskIdentity)?.Finished(errandIdentity, values);
			SaveState();
		}

		/// <summary>Moving back is possible to an earlier user step, unless a checkpoint lies after it.</summary>
		public bool CanMoveBackTo(UserStepInstance step)
		{
			var index = trail.IndexOf(step);
			return !ended && index >= 0 && step != Current && !trail.Skip(index + 1).Any(s => s.IsCheckpoint());
		}

		/// <summary>Undoes the steps after the given one, which becomes current again; returns the undone steps.</summary>
		public IEnumerable<WorkflowStepInstance> MoveBack(UserStepInstance step)
		{
			return CanMoveBackTo(step) ? MoveBack((WorkflowStepInstance)step) : new List<WorkflowStepInstance>();
		}

		List<WorkflowStepInstance> MoveBack(WorkflowStepInstance step)
		{
			var index = trail.IndexOf(step) + 1;
			var undone = trail.GetRange(index, trail.Count - index);
			trail.RemoveRange(index, undone.Count);
			step.Exited = false;
			if (step is UserStepInstance user)
				user.SelectedExitOrNull = null;
			return undone;
		}

		/// <summary>Asks the server whether a join step still holds the job; true while it does.</summary>
		public Task<bool> RefreshHoldStatus()
		{
			if (Current is JoinStepInstance join)
				join.Refresh(session);
			return Task.FromResult(IsOnHold);
		}

		/// <summary>The job is left for now; it is kept in the session's storage.</summary>
		public void Pause()
		{
			SaveState();
		}

		/// <summary>The job is dropped, with its files. A job that has already ended stays as it is.</summary>
		public void Cancel()
		{
			if (ended)
				return;
			ended = true;
			session.JobEnded(this, null);
		}

		public void SaveState()
		{
			if (ended)
				return;
			var json = GetStateJson();
			session.JobStorage.WriteEntry(ExecutionIdentity.ToString(), s =>
			{
				using (var writer = new StreamWriter(s))
					writer.Write(json);
			});
		}

		public ITrinketSpace GetTrinketSpaceForCurrentStep()
		{
			return new TrinketDictionary(Values.ToDictionary(v => v.Key, v => (Trinket)new StringTrinket(v.Value)));
		}

		/// <summary>Reads the definitions of sub-workflows.</summary>
		public Func<Guid, Workflow> CreateEmbeddedWorkflowSupplier(RuntimeSession runtimeSession)
		{
			return identity => Workflow.Parse(runtimeSession.GetWorkflowDefinition(identity));
		}

		/// <summary>Makes a sub-workflow's execution, a child of this job.</summary>
		public Func<Workflow, ITrinketSpace, UserWorkflowExecution> ChildContextCreator =>
			(child, startValues) => new UserWorkflowExecution(child, Guid.NewGuid(), ExecutionIdentity, startValues);

		/// <summary>The job of a sub-workflow's execution, known to the session from now on.</summary>
		public Job CreateSubWorkflowJob(UserWorkflowExecution execution, string text, string iconString)
		{
			var job = new Job(session, execution.Workflow, execution.ExecutionIdentity, execution.StartValues)
			{
				Title = text,
				ParentIdentity = execution.ParentIdentity,
				SubTaskIdentity = execution.SubTaskIdentity,
				ErrandIdentity = execution.ErrandIdentity,
			};
			job.SaveState();
			session.JobStarted(job);
			return job;
		}

		/// <summary>A new execution of a workflow, from its definition (RuntimeSession.GetWorkflowDefinition).</summary>
		internal static Job Start(RuntimeSession session, Guid workflowIdentity, Guid executionIdentity, ITrinketSpace startTrinketsOrNull)
		{
			return new Job(session, Workflow.Parse(session.GetWorkflowDefinition(workflowIdentity)), executionIdentity, startTrinketsOrNull);
		}

		/// <summary>A job again from the JSON that GetStateJson wrote (a saved job, or one handed over through the server).</summary>
		internal static Job Restore(RuntimeSession session, string stateJson)
		{
			var state = EngineJson.Read<State>(stateJson);
			var job = new Job(session, state.Workflow, state.ExecutionIdentity, null)
			{
				Title = state.Title,
				ParentIdentity = state.ParentIdentity,
				SubTaskIdentity = state.SubTaskIdentity,
				ErrandIdentity = state.ErrandIdentity,
			};
			foreach (var value in state.StartValues)
				job.startValues[value.Key] = value.Value;
			job.trail.Clear();
			foreach (var saved in state.Trail)
			{
				var step = saved.Step == null ? new WorkflowStepInstance(state.Workflow, null) : WorkflowStepInstance.Create(state.Workflow, state.Workflow.Step(saved.Step));
				step.Identity = saved.Identity;
				step.Timestamp = saved.Timestamp;
				step.Exited = saved.Exited;
				step.Items = saved.Items;
				step.Items.ForEach(i => i.Attach(job));
				if (step is UserStepInstance user && saved.Exit >= 0)
					user.SelectedExitOrNull = user.Exits[saved.Exit];
				if (step is JoinStepInstance join)
				{
					join.FinishedBefore = saved.FinishedBefore;
					join.IsOnHold = saved.IsOnHold;
				}
				job.trail.Add(step);
			}
			return job;
		}

		internal string GetStateJson()
		{
			return EngineJson.Write(new State
			{
				Workflow = workflow,
				ExecutionIdentity = ExecutionIdentity,
				Title = Title,
				ParentIdentity = ParentIdentity,
				SubTaskIdentity = SubTaskIdentity,
				ErrandIdentity = ErrandIdentity,
				StartValues = startValues,
				Trail = trail.Select(s => new StepState
				{
					Step = s.Definition?.Id,
					Identity = s.Identity,
					Timestamp = s.Timestamp,
					Exited = s.Exited,
					Items = s.Items,
					Exit = s is UserStepInstance user && user.SelectedExitOrNull != null ? user.Exits.ToList().IndexOf(user.SelectedExitOrNull) : -1,
					FinishedBefore = (s as JoinStepInstance)?.FinishedBefore ?? 0,
					IsOnHold = (s as JoinStepInstance)?.IsOnHold ?? false,
				}).ToList(),
			});
		}

		/// <summary>A job's state: its definition, identities, start values and trail with the items' values.</summary>
		class State
		{
			public Workflow Workflow { get; set; }
			public Guid ExecutionIdentity { get; set; }
			public string Title { get; set; }
			public Guid ParentIdentity { get; set; }
			public Guid SubTaskIdentity { get; set; }
			public Guid ErrandIdentity { get; set; }
			public Dictionary<string, string> StartValues { get; set; } = new Dictionary<string, string>();
			public List<StepState> Trail { get; set; }
		}

		class StepState
		{
			/// <summary>The step's Id; none for the start.</summary>
			public string Step { get; set; }
			public Guid Identity { get; set; }
			public DateTime Timestamp { get; set; }
			public bool Exited { get; set; }
			public List<InteractionItem> Items { get; set; } = new List<InteractionItem>();

			/// <summary>The index of the exit the user chose, or -1.</summary>
			public int Exit { get; set; } = -1;

			public int FinishedBefore { get; set; }
			public bool IsOnHold { get; set; }
		}
	}
}
