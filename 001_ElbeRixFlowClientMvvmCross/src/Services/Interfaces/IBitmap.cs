/*
 * Exposes a bitmap's width and height as methods rather than properties.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface IBitmap
    {
        int Width();

        int Height();
    }
}
