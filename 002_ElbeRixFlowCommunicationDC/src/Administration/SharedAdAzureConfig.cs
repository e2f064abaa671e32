/*
 * Holds connection settings for an Azure directory sync source: tenant, application and client
 * identifiers, secret, and whether logins keep their domain.
 */
using System;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedAdAzureConfig : SharedSyncSourceBase
    {

        /// <summary>
        /// Schedule values pass unchanged to the base class.
        /// </summary>
        public SharedAdAzureConfig(bool scheduleSync, int syncHour, int syncMinute, string lastSynchronization) 
            : base (scheduleSync, syncHour, syncMinute, lastSynchronization)
        {
        }
        public string Tenant { get; set; }

        public string ApplicationId { get; set; }

        public string ClientId { get; set; }

        public string ApplicationSecret { get; set; }

        public bool IncludeDomain { get; set; }
    }
}
