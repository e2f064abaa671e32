/*
 * The connector, custom property and role tree names a version needs, with a merge that combines
 * two such sets.
 */
namespace ElbeRix.Flow.Communication.DC.WorkflowAdministration
{
#pragma warning disable

    using System.Collections.Generic;
    using System.Linq;

    public class SharedFlowServerVersionPrerequisites
    {
        /// <summary>
        /// Returns three empty lists, unlike the parameterless constructor, which leaves all three
        /// null.
        /// </summary>
        public static SharedFlowServerVersionPrerequisites Empty()
        {
            return new SharedFlowServerVersionPrerequisites(Enumerable.Empty<string>(), Enumerable.Empty<string>(), Enumerable.Empty<string>());
        }

        public SharedFlowServerVersionPrerequisites()
        {
        }

        /// <summary>
        /// Copies each sequence into a new list, and a null sequence throws ArgumentNullException.
        /// In the argument order, custom properties come before role trees.
        /// </summary>
        public SharedFlowServerVersionPrerequisites(IEnumerable<string> connectors, IEnumerable<string> customProperties, IEnumerable<string> roleTrees)
        {
            this.Connectors = connectors.ToList();
            this.RoleTrees = roleTrees.ToList();
            this.CustomProperties = customProperties.ToList();
        }

        public SharedFlowServerVersionPrerequisites Union(SharedFlowServerVersionPrerequisites other)
        {
            // Takes the set union of each list, dropping duplicates in first-seen order and
            // matching case-sensitively: {"A","B"} with {"B","C","a"} gives {"A","B","C","a"}. A
            // null list on either side throws.
            return new SharedFlowServerVersionPrerequisites(this.Connectors.Union(other.Connectors), this.CustomProperties.Union(other.CustomProperties), this.RoleTrees.Union(other.RoleTrees));
        }

        public List<string> Connectors { get; set; }

        public List<string> RoleTrees { get; set; }

        public List<string> CustomProperties { get; set; }
    }

#pragma warning restore
}
