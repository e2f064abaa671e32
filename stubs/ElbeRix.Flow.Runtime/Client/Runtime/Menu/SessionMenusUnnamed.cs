namespace ElbeRix.Flow.Client.Runtime.Menu
{
	public class SessionMenusUnnamed
	{
		public bool HasOfflineWorkflows { get; set; }
		public IEnumerable<WorkflowMenu> Menus { get; set; }
		public Inbox UncategorizedInbox { get; set; }
	}
}
