/*
 * Decodes an image stream at a requested width and height into a byte array.
 */
using System.IO;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface IImageService
    {
        byte[] DecodeSampledBitmapFromResource(Stream fullStream, int reqWidth, int reqHeight);
    }
}
