/*
 * Extra detail for a monitored task: its public variables and the roles tied to it.
 */
namespace ElbeRix.Flow.Communication.DC.Monitoring
{
#pragma warning disable

    using global::ElbeRix.Flow.Communication.DC.Administration;
    using global::ElbeRix.Framework;
    using System.Collections.Generic;

    public class SharedMonitoringTaskDetails
    {
        [FriendlyName("Public variables")]
        public Dictionary<string, string> PublicVariables { get; set; }

        /// <summary>
        /// Neither collection is created by the class, so both are null until assigned.
        /// </summary>
        public List<SharedRole> Roles { get; set; }
    }

#pragma warning restore
}
