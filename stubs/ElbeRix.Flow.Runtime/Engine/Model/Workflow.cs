// Stand-in for the maker's workflow engine: a workflow definition, as the server sends it.
using Newtonsoft.Json.Linq;

namespace ElbeRix.Flow.Engine.Model
{
	/// <summary>
	/// A workflow: its steps, the first one first. Steps name each other by Id in their exits.
	/// </summary>
	public class Workflow
	{
		public Guid Identity { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public string IconString { get; set; }
		public string ThemeColor { get; set; }

		/// <summary>The workflow to start when this one finishes, or empty.</summary>
		public Guid NextWorkflow { get; set; }

		public List<StepDefinition> Steps { get; set; } = new List<StepDefinition>();

		internal static Workflow Parse(string json) => EngineJson.Read<Workflow>(json);

		internal StepDefinition Step(string id) => Steps.FirstOrDefault(s => s.Id == id)
			?? throw new ProgrammerSanityException("The workflow " + Title + " has no step " + id + ".");

		/// <summary>Every icon the workflow shows: its own, its pinned steps' and its items' (sub-tasks, external apps).</summary>
		internal IEnumerable<string> Icons => new[] { IconString }
			.Concat(Steps.Select(s => s.IconString))
			.Concat(Steps.Where(s => s.Items != null).SelectMany(s => s.Items.SelectTokens("..IconString").Select(t => (string)t)))
			.Where(i => !string.IsNullOrEmpty(i)).Distinct();
	}

	public enum StepKind { User, Machine, Pinned, Join, Checkpoint }

	/// <summary>
	/// One step. A user or pinned step shows Items (each an object with a "Kind" naming the item
	/// class, and that class's settings). A user step leaves by the exit the user selects, or its
	/// only exit, and without exits it finishes the workflow; other steps take their first exit
	/// whose condition holds, or finish without one.
	/// </summary>
	public class StepDefinition
	{
		public string Id { get; set; }
		public StepKind Kind { get; set; }
		public string Title { get; set; }

		/// <summary>A checkpoint's text.</summary>
		public string Text { get; set; }

		/// <summary>What the client shows while a machine step works.</summary>
		public string ClientMessage { get; set; }

		/// <summary>A pinned step's icon and background color (an index into the theme's colors).</summary>
		public string IconString { get; set; }
		public int ColorIndex { get; set; }

		/// <summary>A join step holds the job until another execution of this workflow has finished on the server.</summary>
		public Guid WaitsFor { get; set; }

		public JArray Items { get; set; }
		public List<ExitDefinition> Exits { get; set; } = new List<ExitDefinition>();
	}

	public class ExitDefinition
	{
		public string Text { get; set; }

		/// <summary>The Id of the step it leads to.</summary>
		public string To { get; set; }

		public bool IsDefault { get; set; }
		public bool IsAlwaysEnabled { get; set; }

		/// <summary>The job goes back to the last instance of the target step, undoing the steps after it.</summary>
		public bool Backtrack { get; set; }

		/// <summary>The job is handed over to the server after this exit; another user goes on from the target step.</summary>
		public bool Handover { get; set; }

		/// <summary>For steps without a user: the exit is taken only when the job's value of this name...</summary>
		public string When { get; set; }

		/// <summary>...equals this text.</summary>
		public string Is { get; set; }
	}
}
