/*
 * A node in a tree of workflows, with flags for publication, data source kinds and menus, plus its
 * child nodes.
 */
namespace ElbeRix.Flow.Communication.DC.Portal.Flow
{
#pragma warning disable

    using global::ElbeRix.Flow.Communication.DC.WorkflowAdministration;
    using System.Collections.Generic;

    public class WorkflowTreeItem
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public bool IsMachineWorkflow { get; set; }

        /// <summary>
        /// Derived only: it is always the opposite of IsMachineWorkflow and has no setter of its
        /// own.
        /// </summary>
        public bool IsUserWorkflow
        {
            get
            {
                return !this.IsMachineWorkflow;
            }
        }

        public bool IsPublished { get; set; }

        public bool IsDataSourceWorkflow { get; set; }

        public bool IsDataSourceWithPagingAndFilteringWorkflow { get; set; }

        public bool IsMenu { get; set; }

        /// <summary>
        /// Null until assigned, so a leaf may hold null rather than an empty list.
        /// </summary>
        public List<WorkflowTreeItem> Children { get; set; }
    }

#pragma warning restore
}
