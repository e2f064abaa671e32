/*
 * Messenger message announcing a change in an execution cell, where the cell itself is the sender.
 */
using Cirrious.MvvmCross.Plugins.Messenger;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class ControlSubcellChangedMessage : MvxMessage
    {
        public IExecutionCell SenderCell
        {
            // Casts the sender that the constructor passed to the base class back to the cell
            // type.
            get { return (IExecutionCell)Sender; }
        }

        public ControlSubcellChangedMessage(IExecutionCell sender)
            : base(sender)
        {
        }
    }
}
