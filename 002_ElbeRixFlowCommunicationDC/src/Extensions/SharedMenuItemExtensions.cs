/*
 * A menu item counts as a workflow when WorkflowHeaderOrNull is set and as an inbox when
 * InboxOrNull is set; both can be true at once.
 */
using System;

namespace ElbeRix.Flow.Communication.DC.Extensions
{
    public static class SharedMenuItemExtensions
    {
        public static Boolean IsWorkflow(this SharedMenuItem item)
        {
            return item.WorkflowHeaderOrNull != null;
        }

        public static Boolean IsInbox(this SharedMenuItem item)
        {
            return item.InboxOrNull != null;
        }
    }
}
