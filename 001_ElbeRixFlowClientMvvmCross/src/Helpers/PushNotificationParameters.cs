/*
 * Settable bag of four strings; IsHelpRequest is stored as a string, not a bool, so readers must
 * parse it.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class PushNotificationParameters
    {
        public string ExecutionId { get; set; }
        public string IconIdentifier { get; set; }
        public string ThemeColor { get; set; }
        public string IsHelpRequest { get; set; }
    }
}
