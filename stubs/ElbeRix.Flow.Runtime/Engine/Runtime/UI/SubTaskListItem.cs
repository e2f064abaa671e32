namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class SubTaskListItem : InteractionItem
	{
		public IEnumerable<SubTask> SubTasks { get; set; }
	}
}
