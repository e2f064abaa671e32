// Stand-in for the maker's client runtime: a workflow the user can start from a menu.
namespace ElbeRix.Flow.Client.Runtime.Menu
{
	public class StartableWorkflow : WorkflowMenuItem
	{
		readonly RuntimeSession session;

		internal StartableWorkflow(SharedWorkflowHeader header, RuntimeSession session)
		{
			this.session = session;
			Identity = header.Identity;
			Title = session.Text(header.Title);
			Description = session.Text(header.Description);
			IconString = header.IconIdentifier;
			ThemeColor = header.ThemeColor;
		}

		public Guid Identity { get; }

		public string Title { get; }

		public string Description { get; }

		public string IconString { get; }

		public string ThemeColor { get; }

		/// <summary>Whether the user's started job of this workflow waits to be resumed.</summary>
		public bool IsRunning => session.Data.LocalJobs.TryGetValue(Identity, out var executionIdentity) && session.IsRunning(executionIdentity);

		public override bool IsVisible => true;
	}
}
