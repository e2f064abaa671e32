/*
 * Exposes a settable InvalidSitting flag.
 */
namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
    public interface ICanInvalidateSitting
    {
        bool InvalidSitting { get; set; }
    }
}
