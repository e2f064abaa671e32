namespace ElbeRix.Flow.Client.Runtime.Suitcases
{
	public interface ISuitcaseDownloadDelegate
	{
	}
}
