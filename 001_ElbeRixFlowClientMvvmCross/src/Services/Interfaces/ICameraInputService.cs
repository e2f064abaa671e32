/*
 * Asynchronous contracts to take, select, or take-or-select a picture, each returning a
 * CameraInputMediaResult and told whether video is included.
 */
using System.Threading.Tasks;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface ICameraInputService
    {
        Task<CameraInputMediaResult> TakeOrSelectPicture(bool includeVideo);

        Task<CameraInputMediaResult> SelectPicture(bool includeVideo);

        Task<CameraInputMediaResult> TakePicture(bool includeVideo);
    }
}
