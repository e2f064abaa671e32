// Stand-in for the maker's client runtime: one part of a queued result, as the overview lists it.
namespace ElbeRix.Flow.Client.Runtime
{
	public class PendingWorkflowActionPart
	{
		readonly string title;

		internal PendingWorkflowActionPart(string title, PendingWorkflowActionPartStatus status)
		{
			this.title = title;
			Status = status;
		}

		public bool ShowInOverview => true;

		public PendingWorkflowActionPartStatus Status { get; }

		public string GetOverviewText(string languageCode, Translations translations)
		{
			return title;
		}
	}
}
