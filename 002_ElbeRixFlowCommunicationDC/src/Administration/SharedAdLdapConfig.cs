/*
 * Holds domain, user and password for an LDAP directory sync source, with the schedule kept by the
 * base class.
 */
namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedAdLdapConfig : SharedSyncSourceBase
    {
        public SharedAdLdapConfig(bool scheduleSync, int syncHour, int syncMinute, string lastSynchronization)
            :base(scheduleSync, syncHour, syncMinute, lastSynchronization)
        {
        }

        public string Domain { get; set; }

        public string User { get; set; }

        public string Password { get; set; }
    }
}
