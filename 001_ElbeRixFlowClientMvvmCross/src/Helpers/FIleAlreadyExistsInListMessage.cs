/*
 * Messenger message with no payload beyond its sender; subscribers react to its type alone.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class FIleAlreadyExistsInListMessage : MvxMessage
    {
        public FIleAlreadyExistsInListMessage(object sender)
            : base(sender)
        {

        }
    }
}
