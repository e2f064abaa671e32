/*
 * Messenger message carrying the control view model that completed, which is also the message
 * sender, plus a flag telling whether the user triggered the completion.
 */
using Cirrious.MvvmCross.Plugins.Messenger;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    /// <summary>
    /// A ControlCompletedMessage is used by controlviewmodels that complete.
    /// The sender is the control.
    /// </summary>
    public class ControlCompletedMessage : MvxMessage
    {
        /// <summary>
        /// The control view model requesting the message.
        /// </summary>
        public ControlViewModelBase ControlViewModel { get; private set;}

        /// <summary>
        /// Stays false when the one-argument constructor is used, so that form always reports a
        /// completion the user did not invoke.
        /// </summary>
        public bool UserInvoked { get; private set; }

        public ControlCompletedMessage(ControlViewModelBase sender)
            : base(sender)
        {
            ControlViewModel = sender;
        }

        /// <summary>
        /// Chains to the single-argument constructor, so ControlViewModel and the sender are set
        /// before UserInvoked.
        /// </summary>
        public ControlCompletedMessage(ControlViewModelBase sender, bool userInvoked)
            : this(sender)
        {
            UserInvoked = userInvoked;
        }
    }
}
