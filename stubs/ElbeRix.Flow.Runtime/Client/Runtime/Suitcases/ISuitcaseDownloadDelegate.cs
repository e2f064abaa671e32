// Stand-in for the maker's client runtime: who hears how a suitcase download goes.
namespace ElbeRix.Flow.Client.Runtime.Suitcases
{
	public interface ISuitcaseDownloadDelegate
	{
		Guid SuitcaseIdentifier { get; }
		void DownloadStarted(int totalCount);
		void DownloadPartiallyCompleted(int index);
		void DownloadFinished(DateTime lastSync);
		void DownloadFailed(FlowFailure message);
		void DownloadCancelled(DateTime? previousDate);
	}
}
