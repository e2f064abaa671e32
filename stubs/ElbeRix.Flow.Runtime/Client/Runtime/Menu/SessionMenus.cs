// Stand-in for the maker's client runtime: the user's menus and the inbox of executions no menu lists.
namespace ElbeRix.Flow.Client.Runtime.Menu
{
	public class SessionMenus
	{
		readonly RuntimeSession session;

		internal SessionMenus(RuntimeSession session)
		{
			this.session = session;
			UncategorizedInbox = new Inbox(session, null);
		}

		public IEnumerable<WorkflowMenu> Menus => session.Data.Menus.Select(m => new WorkflowMenu(m, session)).ToList();

		/// <summary>Holds the executions that no inbox of the menus takes in.</summary>
		public Inbox UncategorizedInbox { get; }

		/// <summary>Whether a workflow of the menus runs from an offline data package.</summary>
		public bool HasOfflineWorkflows => session.WorkflowHeaders.Any(h => h.StartsInOfflineLane || h.SuitcaseVersionIdentifiers.Any());
	}
}
