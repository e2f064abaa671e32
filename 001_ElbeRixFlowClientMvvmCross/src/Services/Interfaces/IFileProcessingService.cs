/*
 * Path-based contract for checking that a file exists and deleting it.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface IFileProcessingService
    {
        bool FileExists(string path);

        void DeleteFileFromPath(string path);
    }
}
