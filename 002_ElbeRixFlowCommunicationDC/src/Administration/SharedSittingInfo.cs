/*
 * Records who last used a seat and when it was last active; the only constructor needs both.
 */
using System;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedSittingInfo
    {
        public SharedSittingInfo(string lastUser, DateTime lastActive)
        {
            this.LastActive = lastActive;
            this.LastUser = lastUser;
        }

        public string LastUser { get; set; }

        public DateTime LastActive { get; set; }
    }
}
