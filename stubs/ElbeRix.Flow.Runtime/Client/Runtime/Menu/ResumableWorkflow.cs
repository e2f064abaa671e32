// Stand-in for the maker's client runtime: an execution waiting in an inbox.
namespace ElbeRix.Flow.Client.Runtime.Menu
{
	public class ResumableWorkflow
	{
		readonly RuntimeSession.InboxEntry entry;
		readonly RuntimeSession session;

		internal ResumableWorkflow(RuntimeSession.InboxEntry entry, RuntimeSession session)
		{
			this.entry = entry;
			this.session = session;
		}

		SharedExecutionInfo Info => entry.Info;

		public string Title => session.Text(Info.Title) ?? session.Text(Info.WorkflowHeader.Title);

		public string Description => session.Text(Info.TaskName);

		public DateTime Timestamp => Info.CreationDate;

		/// <summary>Taken by another user.</summary>
		public bool IsConsumed => Info.PickUpDate != null && Info.LastUser != session.FlowSession.Login;

		public bool IsRunning => session.IsRunning(Info.ExecutionIdentity);

		public bool IsImportant => entry.IsImportant;

		public bool IsStarred => entry.IsStarred;

		public string ThemeColor => Info.WorkflowHeader.ThemeColor;

		public string IconString => Info.WorkflowHeader.IconIdentifier;

		/// <summary>Takes the execution from the server (or resumes its job) and gives its job.</summary>
		public Job Take(RuntimeSession session)
		{
			return session.Take(entry);
		}
	}
}
