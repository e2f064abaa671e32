// Stand-in for the maker's client runtime: one menu of workflows and inboxes, with its categories.
namespace ElbeRix.Flow.Client.Runtime.Menu
{
	public class WorkflowMenu
	{
		internal WorkflowMenu(SharedMenuConfiguration configuration, RuntimeSession session)
		{
			Identifier = configuration.Identifier;
			Title = session.Text(configuration.Title);
			Categories = configuration.Categories.Select(c => new Category(session.Text(c.Title), Items(c.Items, session))).ToList();
			UncategorizedItems = Items(configuration.RootItems, session);
		}

		public Guid Identifier { get; }

		public string Title { get; }

		public IEnumerable<Category> Categories { get; }

		public IEnumerable<WorkflowMenuItem> UncategorizedItems { get; }

		public IEnumerable<string> AllIconStrings => UncategorizedItems.Concat(Categories.SelectMany(c => c.Items))
			.Select(i => (i as StartableWorkflow)?.IconString ?? (i as Inbox)?.IconString);

		static List<WorkflowMenuItem> Items(IEnumerable<SharedMenuItem> items, RuntimeSession session)
		{
			return items.Select(i => i.WorkflowHeaderOrNull != null
				? (WorkflowMenuItem)new StartableWorkflow(i.WorkflowHeaderOrNull, session)
				: new Inbox(session, i.InboxOrNull)).ToList();
		}
	}
}
