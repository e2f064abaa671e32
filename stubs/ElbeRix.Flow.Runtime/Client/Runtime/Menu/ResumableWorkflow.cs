namespace ElbeRix.Flow.Client.Runtime.Menu
{
	public class ResumableWorkflow
	{
		public string Description { get; set; }
		public string IconString { get; set; }
		public bool IsConsumed { get; set; }
		public bool IsImportant { get; set; }
		public bool IsRunning { get; set; }
		public bool IsStarred { get; set; }
		public Job Take(RuntimeSession session) { throw new NotImplementedException(); }
		public string ThemeColor { get; set; }
		public DateTime Timestamp { get; set; }
		public string Title { get; set; }
	}
}
