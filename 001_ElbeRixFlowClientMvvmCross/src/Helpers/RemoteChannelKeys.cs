/*
 * Holds the header key used for the user name.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public static class RemoteChannelKeys
    {
        public const string USER_NAME_HEADER_KEY = "Flow-User-Name";
    }
}
