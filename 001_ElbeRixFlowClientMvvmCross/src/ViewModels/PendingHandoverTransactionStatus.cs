/*
 * Status of a pending handover transaction: sent, waiting or error.
 */
namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
    public enum PendingHandoverTransactionStatus
    {
        Sent,
        Waiting,
        Error
    }
}
