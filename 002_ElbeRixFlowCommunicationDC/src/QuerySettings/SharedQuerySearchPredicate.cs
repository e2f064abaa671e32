/*
 * A search condition made of key, operator, value and editor, with a logic setting and a list of
 * inner predicates.
 */
namespace ElbeRix.Flow.Communication.DC.QuerySettings
{
#pragma warning disable

    using System.Collections.Generic;

    public class SharedQuerySearchPredicate
    {
        public SharedQuerySearchPredicate()
        {
            // Predicates starts empty. Inner predicates have no Logic and no nested list of their
            // own, so conditions nest only one level deep.
            this.Predicates = new List<SharedQuerySearchPredicateInner>();
        }

        public string Key { get; set; }

        public SharedQuerySearchOperator Operator { get; set; }

        public string Value { get; set; }

        public SharedQuerySearchEditorType Editor { get; set; }

        public SharedQuerySearchLogic Logic { get; set; }

        public List<SharedQuerySearchPredicateInner> Predicates { get; set; }
    }

#pragma warning restore
}
