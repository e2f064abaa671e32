/*
 * A schedule for running a server object: machine user, repeat interval, start and optional end,
 * an enable flag and status text.
 */
namespace ElbeRix.Flow.Communication.DC.WorkflowAdministration
{
#pragma warning disable

    using System;

    public class SharedFlowServerObjectScheduleConfiguration
    {
        public Guid ServerObjectIdentifier { get; set; }

        public string MachineUser { get; set; }

        public string RepeatInterval { get; set; }

        public DateTime Start { get; set; }

        public bool HasEnd { get; set; }

        /// <summary>
        /// DateTime is a value type, so End always holds some date, even when HasEnd is false.
        /// </summary>
        public DateTime End { get; set; }

        public bool Enable { get; set; }

        public string Status { get; set; }
    }

#pragma warning restore
}
