/*
 * A summary of one application for monitoring: display data, its public property descriptions, and
 * counts of running and overdue instances.
 */
namespace ElbeRix.Flow.Communication.DC.Monitoring
{
#pragma warning disable

    using System;

    public class SharedMonitoringApplication
    {
        public Guid ApplicationIdentifier { get; set; }

        public string IconName { get; set; }

        public string ApplicationTitle { get; set; }

        /// <summary>
        /// An array with no initializer, so it is null until assigned.
        /// </summary>
        public SharedPublicPropertyDescription[] PublicPropertyDescriptions { get; set; }

        public string BackgroundColor { get; set; }

        public int RunningInstances { get; set; }

        public int OverdueInstances { get; set; }
    }

#pragma warning restore
}
