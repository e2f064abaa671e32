namespace ElbeRix.Flow.Client.Runtime.Menu
{
	public class Inbox : WorkflowMenuItem
	{
		public string Description { get; set; }
		public bool HasRunningWorkflow { get; set; }
		public string IconString { get; set; }
		public bool IsVisible { get; set; }
		public IEnumerable<ResumableWorkflow> ResumableWorkflows { get; set; }
		public string SecondThemeColor { get; set; }
		public string ThemeColor { get; set; }
		public string ThirdThemeColor { get; set; }
		public string Title { get; set; }
	}
}
