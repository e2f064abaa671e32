// Stand-in for the maker's workflow engine: sub-tasks, each run as a sub-workflow of the job.
namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class SubTaskListItem : InteractionItem
	{
		public List<SubTask> SubTasks { get; set; } = new List<SubTask>();

		internal override string Output => SubTasks.Any(s => s.Output != null) ? string.Join("; ", SubTasks.Select(s => s.Output).Where(o => o != null)) : null;

		internal override bool IsWide => true;

		internal override void Attach(Job job)
		{
			base.Attach(job);
			for (var i = 0; i < SubTasks.Count; i++)
				SubTasks[i].Attach(EngineJson.Identity(Template.Identity, i));
		}
	}
}
