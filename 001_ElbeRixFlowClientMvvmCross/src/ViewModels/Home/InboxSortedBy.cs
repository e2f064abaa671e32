/*
 * Inbox sort orders: Default, importance, starred, and three date-based orders.
 */
namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Home
{
    public enum InboxSortedBy
    {
        Default,
        Importance,
        Starred,
        DateAsc,
        DateDesc,
        SingleDate
    }
}
