namespace ElbeRix.Flow.Client.Runtime
{
	public class PendingWorkflowActionPartUnnamed
	{
		public string GetOverviewText(string languageCode, Translations translations) { throw new NotImplementedException(); }
		public bool ShowInOverview { get; set; }
		public PendingWorkflowActionPartStatus Status { get; set; }
	}
}
