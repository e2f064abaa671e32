namespace ElbeRix.Flow.Client.Runtime.Menu
{
	public class StartableWorkflow : WorkflowMenuItem
	{
		public string Description { get; set; }
		public string IconString { get; set; }
		public Guid Identity { get; set; }
		public bool IsRunning { get; set; }
		public string ThemeColor { get; set; }
		public string Title { get; set; }
	}
}
