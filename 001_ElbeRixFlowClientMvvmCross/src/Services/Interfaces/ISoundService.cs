/*
 * Plays a sound identified by a string.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface ISoundService
    {
        void PlaySound(string sound);
    }
}
