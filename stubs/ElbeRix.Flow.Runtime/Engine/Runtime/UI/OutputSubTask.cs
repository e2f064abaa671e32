namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class OutputSubTask : SubTask
	{
		public string IconString { get; set; }
		public bool IsComplete { get; set; }
		public string NewText { get; set; }
		public IEnumerable<string> Pills { get; set; }
		public string Text { get; set; }
		public Guid WorkflowVersion { get; set; }
	}
}
