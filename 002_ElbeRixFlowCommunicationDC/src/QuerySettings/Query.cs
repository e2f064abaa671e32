/*
 * Enumerations describing a query search: the editor used for a value, whether conditions are
 * joined by AND or OR, the comparison operators including null and empty tests, and sort order.
 */
namespace ElbeRix.Flow.Communication.DC.QuerySettings {

    public enum SharedQuerySearchEditorType {

        Boolean,
        DateTime,
        Number,
        String

    }

    public enum SharedQuerySearchLogic {

        LogicAnd,
        LogicOr

    }

    public enum SharedQuerySearchOperator {

        /// <summary>
        /// Members number implicitly from Contains = 0 to IsNotEmpty = 13, so inserting one shifts
        /// every later value.
        /// </summary>
        Contains,
        DoesNotContain,
        EndsWith,
        StartsWith,
        Equals,
        NotEqual,
        GreaterThan,
        LessThan,
        GreaterThanOrEquals,
        LessThanOrEquals,
        IsNull,
        IsNotNull,
        IsEmpty,
        IsNotEmpty,

    }

    public enum SharedQuerySortOrder {

        None,
        Ascending,
        Descending

    }

}
