/*
 * Exposes a settable SubControlPrefix string.
 */
namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution
{
    public interface IControlSubcellIndex
    {
        string SubControlPrefix { get; set; }
    }
}
