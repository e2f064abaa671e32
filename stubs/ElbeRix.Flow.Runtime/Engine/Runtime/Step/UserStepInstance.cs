// Stand-in for the maker's workflow engine: a step where the user fills in items and chooses an exit.
namespace ElbeRix.Flow.Engine.Runtime.Step
{
	public class UserStepInstance : WorkflowStepInstance
	{
		internal UserStepInstance(Workflow workflow, StepDefinition definition) : base(workflow, definition)
		{
			Exits = definition.Exits.Select(e => new UserStepExit(e)).ToList();
		}

		public IEnumerable<InteractionItem> InteractionItems => Items;

		public IReadOnlyList<UserStepExit> Exits { get; }

		/// <summary>The exit the user chose; a step with one exit needs none.</summary>
		public UserStepExit SelectedExitOrNull { get; set; }

		/// <summary>Once the job has left the step, the history shows what was entered in it.</summary>
		public bool HasSouvenir => Exited;

		public UserStepSouvenir Souvenir => new UserStepSouvenir(Definition.Title, Items.Select(i => i.Blurb).Where(b => b != null).ToList());

		/// <summary>
		/// The items in rows of one, two or four. A list-like item (lists, grids, galleries,
		/// sub-tasks) always has a row of its own.
		/// </summary>
		public IEnumerable<IEnumerable<InteractionItem>> GetInteractionItems(LayoutDimension dimension)
		{
			var width = dimension == LayoutDimension.Four ? 4 : dimension == LayoutDimension.Two ? 2 : 1;
			var rows = new List<List<InteractionItem>>();
			foreach (var item in Items)
			{
				if (rows.Count == 0 || item.IsWide || rows.Last().Count == width || rows.Last()[0].IsWide)
					rows.Add(new List<InteractionItem>());
				rows.Last().Add(item);
			}
			return rows;
		}

		/// <summary>The chosen exit, or the only one; null when the step has no exits (the workflow finishes).</summary>
		internal override ExitDefinition ExitOrNull(IDictionary<string, string> values)
		{
			return SelectedExitOrNull != null ? SelectedExitOrNull.Definition : Exits.Count == 1 ? Exits[0].Definition : null;
		}

		/// <summary>The user can leave: an exit is known, and every input is acceptable unless the exit is always enabled.</summary>
		internal bool CanLeave => (SelectedExitOrNull != null || Exits.Count < 2)
			&& (ExitOrNull(null)?.IsAlwaysEnabled == true || Items.OfType<InputInteractionItem>().All(i => i.IsOutputAcceptable));
	}
}
