/*
 * Reads a menu configuration. AllItems yields the root items, then each category's items in turn,
 * and the other methods filter that sequence with the SharedMenuItem checks. RootItems and
 * Categories must be non-null.
 */
using ElbeRix.Flow.Communication.DC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeRix.Flow.Communication.DC.Extensions
{
    public static class SharedMenuConfigurationExtensions
    {
        public static IEnumerable<SharedMenuItem> AllItems(this SharedMenuConfiguration menu)
        {
            return menu.RootItems.Concat(menu.Categories.SelectMany(c => c.Items));
        }

        public static IEnumerable<SharedMenuItem> AllWorkflowItems(this SharedMenuConfiguration menu)
        {
            return menu.AllItems().Where(i => i.IsWorkflow());
        }

        public static IEnumerable<SharedMenuItem> AllInboxItems(this SharedMenuConfiguration menu)
        {
            return menu.AllItems().Where(i => i.IsInbox());
        }

        public static IEnumerable<Guid> AllWorkflowIdentities(this SharedMenuConfiguration menu)
        {
            var identities = new List<Guid>();

            identities.AddRange(menu.AllWorkflowItems().Select(i => i.WorkflowHeaderOrNull.Identity));
            // Each inbox item adds the workflow identity of every sieve it has. An item can be
            // both workflow and inbox and then adds from both lines. Distinct then drops repeated
            // identities.
            identities.AddRange(menu.AllInboxItems().Select(i => i.InboxOrNull).SelectMany(i => i.Sieves.Select(s => s.WorkflowIdentity)));

            return identities.Distinct();
        }
    }
}
