/*
 * A menu entry that refers to either a workflow item or an inbox configuration, and exposes one
 * identifier for both.
 */
namespace ElbeRix.Flow.Communication.DC.MenuConfiguration
{
    using System;

    public class SharedDesignerMenuItem
    {
        public SharedInboxConfiguration InboxConfigurationOrNull { get; set; }

        public SharedFlowMenuWorkflowItem WorkflowItemOrNull { get; set; }

        public Guid ItemIdentifier
        {
            // The workflow item wins when both are set. If neither is set, reading this throws a
            // NullReferenceException.
            get
            {
                if (this.WorkflowItemOrNull == null)
                {
                    return this.InboxConfigurationOrNull.Identifier;
                }

                return this.WorkflowItemOrNull.ItemIdentifier;
            }
        }
    }
}
