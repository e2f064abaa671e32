/*
 * Records one run of a named event: id, status, timestamp, data and error text.
 */
using System;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedEvent
    {
        /// <summary>
        /// New is the first member, so a fresh event's Status defaults to New.
        /// </summary>
        public enum EventStatus
        {
            New,
            Running,
            Done,
            Failed
        }

        public Guid Id { get; set; }

        public String EventName { get; set; }

        public EventStatus Status { get; set; }

        public DateTime Timestamp { get; set; }

        public String Data { get; set; }

        public String Error { get; set; }
    }
}
