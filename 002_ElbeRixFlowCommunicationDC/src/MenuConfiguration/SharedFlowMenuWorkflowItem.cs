/*
 * A menu entry that points at a server object, with the roles allowed to start its workflow and a
 * swimlane flag.
 */
namespace ElbeRix.Flow.Communication.DC.MenuConfiguration
{
#pragma warning disable

    using System;
    using System.Collections.Generic;

    public class SharedFlowMenuWorkflowItem
    {
        public Guid ItemIdentifier { get; set; }

        public Guid ServerObjectIdentifier { get; set; }

        /// <summary>
        /// Null until assigned, because no constructor sets it.
        /// </summary>
        public List<string> RolesWhichCanStartWorkflow { get; set; }

        public bool HasSwimlanes { get; set; }
    }

#pragma warning restore
}
