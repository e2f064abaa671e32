namespace ElbeRix.Flow.Client.Runtime.Menu
{
	public class Category
	{
		public IEnumerable<WorkflowMenuItem> Items { get; set; }
		public string Title { get; set; }
	}
}
