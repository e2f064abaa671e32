/*
 * Declares event handler delegates for take-focus and scanning events.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public delegate void TakeFocusEventHandler(object sender, TakeFocusEventArgs e);
    public delegate void ScanningEventHandler(object sender, ScanningEventArgs e);
}
