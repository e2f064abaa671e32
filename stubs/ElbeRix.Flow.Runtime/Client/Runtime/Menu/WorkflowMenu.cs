namespace ElbeRix.Flow.Client.Runtime.Menu
{
	public class WorkflowMenu
	{
		public IEnumerable<string> AllIconStrings { get; set; }
		public IEnumerable<Category> Categories { get; set; }
		public Guid Identifier { get; set; }
		public string Title { get; set; }
		public IEnumerable<WorkflowMenuItem> UncategorizedItems { get; set; }
	}
}
