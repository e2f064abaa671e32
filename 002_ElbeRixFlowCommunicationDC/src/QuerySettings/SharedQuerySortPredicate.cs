/*
 * A sort instruction: a column code and the order to sort by.
 */
namespace ElbeRix.Flow.Communication.DC.QuerySettings
{
#pragma warning disable

    public class SharedQuerySortPredicate
    {
        public string Code { get; set; }

        public SharedQuerySortOrder OrderBy { get; set; }
    }

#pragma warning restore
}
