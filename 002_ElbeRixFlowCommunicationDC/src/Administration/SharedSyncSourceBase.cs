/*
 * Shared schedule for directory sync sources: whether sync is scheduled, the hour and minute to
 * run, and the last sync as text.
 */
namespace ElbeRix.Flow.Communication.DC.Administration
{
    public abstract class SharedSyncSourceBase
    {
        public bool ScheduleSync { get; set; }

        public int SyncHour { get; set; }

        public int SyncMinute { get; set; }

        public string LastSynchronization { get; set; }

        /// <summary>
        /// Copies the values with no range check on hour or minute.
        /// </summary>
        public SharedSyncSourceBase(bool scheduleSync, int syncHour, int syncMinute, string lastSynchronization)
        {
            ScheduleSync = scheduleSync;
            SyncHour = syncHour;
            SyncMinute = syncMinute;
            LastSynchronization = lastSynchronization;
        }
    }
}
