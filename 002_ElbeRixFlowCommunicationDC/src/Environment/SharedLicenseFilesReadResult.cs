/*
 * Wraps a license files read result as one serialized string.
 */
namespace ElbeRix.Flow.Communication.DC.Environment
{
	public class SharedLicenseFilesReadResult
	{
		public string SerializedLicenseFilesReadResult { get; set; }
	}
}
