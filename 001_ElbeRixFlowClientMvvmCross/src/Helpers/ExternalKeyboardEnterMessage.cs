/*
 * Messenger message whose only payload is its sender, exposed again, untyped, as ExecutionView.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class ExternalKeyboardEnterMessage : MvxMessage
    {
        public object ExecutionView { get; private set; }
        public ExternalKeyboardEnterMessage(object sender)
            : base(sender)
        {
            this.ExecutionView = sender;
        }
    }
}
