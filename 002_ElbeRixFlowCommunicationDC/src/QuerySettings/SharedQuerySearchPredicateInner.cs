/*
 * A single inner search condition: key, value, operator and editor type, with no further nesting.
 */
namespace ElbeRix.Flow.Communication.DC.QuerySettings
{
#pragma warning disable

    public class SharedQuerySearchPredicateInner
    {
        public string Key { get; set; }

        public string Value { get; set; }

        public SharedQuerySearchOperator Operator { get; set; }

        public SharedQuerySearchEditorType Editor { get; set; }
    }

#pragma warning restore
}
