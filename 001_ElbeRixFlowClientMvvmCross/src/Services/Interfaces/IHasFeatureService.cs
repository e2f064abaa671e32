/*
 * Reports whether a camera feature is available.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface IHasFeatureService
    {
        bool HaveCameraFeature();
    }
}
