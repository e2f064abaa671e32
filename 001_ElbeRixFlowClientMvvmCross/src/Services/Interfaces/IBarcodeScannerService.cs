/*
 * Asynchronous barcode scan returning a string; isStandardScanArea defaults to false.
 */
using System.Threading.Tasks;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
	public interface IBarcodeScannerService
	{
		Task<string> ScanBarcode (bool useCustomOverlay, bool isStandardScanArea = false);
	}
}
