// Stand-in for the maker's workflow engine: a sub-task; it starts its sub-workflow, whose finish updates the sub-task.
using Newtonsoft.Json;

namespace ElbeRix.Flow.Engine.Runtime.UI
{
	/// <summary>
	/// Kinds: Verb (a sub-workflow run on demand), ItemCreation (each run adds an item from the
	/// sub-workflow's values), CheckList (each item is checked by a run). ItemName names the
	/// value that holds an item's text, in both directions.
	/// </summary>
	public class SubTask : ISubTask
	{
		[JsonProperty]
		internal string Kind { get; set; }

		public Guid Identity { get; set; }
		public string Text { get; set; }
		public string IconString { get; set; }

		/// <summary>The sub-workflow.</summary>
		[JsonProperty]
		internal Guid Workflow { get; set; }

		[JsonProperty]
		internal string ItemName { get; set; }

		/// <summary>The execution of the sub-workflow, given the parent's values for it to show.</summary>
		public UserWorkflowExecution StartNew(Func<Guid, Workflow> supplier, Func<Workflow, ITrinketSpace, UserWorkflowExecution> childContextCreator, ITrinketSpace trinkets)
		{
			return Start(supplier, childContextCreator, trinkets, Guid.Empty);
		}

		internal UserWorkflowExecution Start(Func<Guid, Workflow> supplier, Func<Workflow, ITrinketSpace, UserWorkflowExecution> childContextCreator, ITrinketSpace trinkets, Guid errand)
		{
			var execution = childContextCreator(supplier(Workflow), trinkets);
			execution.SubTaskIdentity = Identity;
			execution.ErrandIdentity = errand;
			return execution;
		}

		/// <summary>A sub-workflow of this sub-task finished with these values (for an item, when errand is not empty).</summary>
		internal virtual void Finished(Guid errand, IDictionary<string, string> values) { }

		internal virtual string Output => null;

		internal virtual void Attach(Guid identity)
		{
			if (Identity == Guid.Empty)
				Identity = identity;
		}

		internal static List<SubworkflowErrandBlurb> Blurbs(IDictionary<string, string> values) =>
			values.Select(v => new SubworkflowErrandBlurb { Key = v.Key, Value = v.Value }).ToList();
	}

	/// <summary>Runs as often as MaxRuns allows (0: no limit); its pill counts the runs.</summary>
	public class VerbSubTask : SubTask
	{
		[JsonProperty]
		internal int MaxRuns { get; set; }

		[JsonProperty]
		internal int Runs { get; set; }

		public bool CanRunSubTask => MaxRuns == 0 || Runs < MaxRuns;

		public IEnumerable<string> Pills => Runs == 0 ? null : new[] { Runs + "×" };

		internal override void Finished(Guid errand, IDictionary<string, string> values) => Runs++;
	}

	/// <summary>A sub-task whose runs give items.</summary>
	public class OutputSubTask : SubTask
	{
		/// <summary>What a new item is called, as in "+ ORDER".</summary>
		public string NewText { get; set; }

		public Guid WorkflowVersion => Workflow;

		public virtual bool IsComplete => false;

		public virtual IEnumerable<string> Pills => null;
	}

	public class ItemCreationSubTask : OutputSubTask
	{
		public List<CreatedSubTaskErrand> Items { get; set; } = new List<CreatedSubTaskErrand>();

		public override bool IsComplete => Items.Any();

		public override IEnumerable<string> Pills => new[] { Items.Count.ToString() };

		public void RemoveSubtask(CreatedSubTaskErrand item) => Items.Remove(item);

		internal override void Finished(Guid errand, IDictionary<string, string> values)
		{
			Items.Add(new CreatedSubTaskErrand
			{
				Text = ItemName != null && values.TryGetValue(ItemName, out var text) ? text : Text,
				Values = new Dictionary<string, string>(values),
				Blurbs = Blurbs(values),
				SubTask = this,
			});
		}

		internal override string Output => Items.Any() ? string.Join(", ", Items.Select(i => i.Text)) : null;

		internal override void Attach(Guid identity)
		{
			base.Attach(identity);
			Items.ForEach(i => i.SubTask = this);
		}
	}

	/// <summary>An item made by a run of the sub-workflow; it can be removed, or reopened with its values.</summary>
	public class CreatedSubTaskErrand
	{
		public string Text { get; set; }

		[JsonProperty]
		internal Dictionary<string, string> Values { get; set; }

		public List<SubworkflowErrandBlurb> Blurbs { get; set; }

		public bool IsRemovable => true;

		[JsonIgnore]
		internal ItemCreationSubTask SubTask { get; set; }

		public UserWorkflowExecution Revert(Func<Guid, Workflow> supplier, Func<Workflow, ITrinketSpace, UserWorkflowExecution> childContextCreator)
		{
			return SubTask.Start(supplier, childContextCreator, new TrinketDictionary(Values.ToDictionary(v => v.Key, v => (Trinket)new StringTrinket(v.Value))), Guid.Empty);
		}
	}

	/// <summary>Items to check, each by a run of the sub-workflow; with AllowAdd a run without an item adds one.</summary>
	public class CheckListSubTask : OutputSubTask
	{
		public bool AllowAdd { get; set; }
		public List<CheckListSubTaskErrand> Items { get; set; } = new List<CheckListSubTaskErrand>();

		public override bool IsComplete => Items.Any() && Items.All(i => i.IsCompleted);

		public override IEnumerable<string> Pills => new[] { Items.Count(i => i.IsCompleted) + "/" + Items.Count };

		/// <summary>The run that checks the item; the sub-workflow gets the item's text as its value ItemName.</summary>
		public UserWorkflowExecution StartCheckItem(Func<Guid, Workflow> supplier, Func<Workflow, ITrinketSpace, UserWorkflowExecution> childContextCreator, ITrinketSpace trinkets, CheckListSubTaskErrand item)
		{
			var values = trinkets.Names.ToDictionary(n => n, n => trinkets[n]);
			if (ItemName != null)
				values[ItemName] = new StringTrinket(item.Text);
			return Start(supplier, childContextCreator, new TrinketDictionary(values), item.ItemId);
		}

		internal override void Finished(Guid errand, IDictionary<string, string> values)
		{
			var item = Items.FirstOrDefault(i => i.ItemId == errand);
			if (item == null)
				Items.Add(item = new CheckListSubTaskErrand { ItemId = Guid.NewGuid(), Text = ItemName != null && values.TryGetValue(ItemName, out var text) ? text : Text });
			item.IsCompleted = true;
			item.Blurbs = Blurbs(values);
		}

		internal override string Output => Items.Any(i => i.IsCompleted) ? string.Join(", ", Items.Where(i => i.IsCompleted).Select(i => i.Text)) : null;

		internal override void Attach(Guid identity)
		{
			base.Attach(identity);
			for (var i = 0; i < Items.Count; i++)
				if (Items[i].ItemId == Guid.Empty)
					Items[i].ItemId = EngineJson.Identity(Identity, i);
		}
	}

	public class CheckListSubTaskErrand
	{
		public Guid ItemId { get; set; }
		public string Text { get; set; }
		public bool IsCompleted { get; set; }
		public List<SubworkflowErrandBlurb> Blurbs { get; set; } = new List<SubworkflowErrandBlurb>();
	}
}
