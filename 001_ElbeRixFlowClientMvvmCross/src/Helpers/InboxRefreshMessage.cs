/*
 * Messenger message with no payload beyond its sender; its type alone is the signal.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class InboxRefreshMessage : MvxMessage
    {
        public InboxRefreshMessage(object sender)
            : base(sender)
        {
        }
    }
}
