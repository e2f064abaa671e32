/*
 * Binds an event name to a workflow version, the login it runs under and its start parameters;
 * each property carries its display label.
 */
using System;
using ElbeRix.Framework;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedEventConfiguration
    {
        [FriendlyName("Event name")]
        public string EventName { get; set; }

        [FriendlyName("Workflow ID")]
        public Guid WorkflowVersionIdentifier { get; set; }

        [FriendlyName("Login")]
        public string Login { get; set; }

        [FriendlyName("Start parameters")]
        public string StartParameters { get; set; }
    }
}
