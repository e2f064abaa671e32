/*
 * Messenger message carrying the identifier of a pending action; the queue executor sends one
 * before and one after each execution.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    internal class TransactionStatusChangeMessage : MvxMessage
    {
        public string Identifier { get; }
        public TransactionStatusChangeMessage(object sender, string identifier)
            : base(sender)
        {
            Identifier = identifier;
        }
    }
}
