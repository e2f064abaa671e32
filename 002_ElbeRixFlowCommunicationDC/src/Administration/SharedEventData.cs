/*
 * Display row for an event configuration with version, author, status and errors; each
 * FriendlyName attribute sets the column label.
 */
using System;
using ElbeRix.Framework;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedEventData
    {
        [FriendlyName("Event name")]
        public String EventName { get; set; }
        [FriendlyName("Creation date")]
        public Nullable<DateTime> Timestamp { get; set; }
        [FriendlyName("Version")]
        public int Version { get; set; }
        [FriendlyName("Author")]
        public String CreatedBy { get; set; }
        [FriendlyName("Workflow ID")]
        public Guid WorkflowVersionIdentifier { get; set; }
        [FriendlyName("Machine user")]
        public String Login { get; set; }
        /// <summary>
        /// Plain text here, unlike the status enum in SharedEvent.
        /// </summary>
        [FriendlyName("Status")]
        public String Status { get; set; }
        [FriendlyName("Errors")]
        public String Errors { get; set; }
        [FriendlyName("Start parameters")]
        public String StartParameters { get; set; }
    }
}
