/*
 * Starts or cancels the download of a suitcase identified by a Guid.
 */
using System;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
	public interface ISuitcaseWrapperService
	{
		void DownloadSuitcase(Guid suitcaseIdentifier);

		void CancelDownload(Guid suitcaseIdentifier);
	}
}
