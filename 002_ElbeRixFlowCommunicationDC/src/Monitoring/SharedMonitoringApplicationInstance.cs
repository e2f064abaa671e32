/*
 * One monitored application instance: its identifier, its public properties as string pairs, and
 * its start time and optional end time.
 */
namespace ElbeRix.Flow.Communication.DC.Monitoring
{
#pragma warning disable

    using System;
    using System.Collections.Generic;

    public class SharedMonitoringApplicationInstance
    {
        public SharedMonitoringApplicationInstance()
        {
            // PublicProperties starts empty. EndTimeOrNull stays null while no end time is set.
            this.PublicProperties = new Dictionary<string, string>();
        }

        public string InstanceIdenfier { get; set; }

        public Dictionary<string, string> PublicProperties { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime? EndTimeOrNull { get; set; }
    }

#pragma warning restore
}
