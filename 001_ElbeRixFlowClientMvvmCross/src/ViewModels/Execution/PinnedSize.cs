/*
 * Pinned sizes: HalfScreen, OneThird, Hidden and BackHide.
 */
namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution
{
    public enum PinnedSize
    {
        HalfScreen,
        OneThird,
        Hidden,
        BackHide
    }
}
