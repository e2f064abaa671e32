/*
 * Paging, grouping, search and sort settings for a query.
 */
namespace ElbeRix.Flow.Communication.DC.QuerySettings
{
#pragma warning disable

    using System.Collections.Generic;

    public class SharedQuerySettings
    {
        /// <summary>
        /// A compile-time constant name for these settings.
        /// </summary>
        public const string QUERY_SETTINGS_NAME = "QuerySettings";

        public int PageSize { get; set; }

        public int PageNumber { get; set; }

        public SharedQuerySortPredicate Group { get; set; }

        /// <summary>
        /// There is no constructor, so Search, Group and Sort are null until set, and PageSize and
        /// PageNumber start at 0.
        /// </summary>
        public List<SharedQuerySearchPredicate> Search { get; set; }

        public SharedQuerySortPredicate Sort { get; set; }
    }

#pragma warning restore
}
