using ElbeRix.Flow.Communication.DC.WorkflowAdministration;
using System;

namespace ElbeRix.Flow.Communication.DC.Extensions
{
    /// <summary>
    /// Helpers that read commit state, check-in time and version numbering from a server object
    /// version.
    /// </summary>
    public static class SharedFlowServerObjectVersionExtensions
    {
        /// <summary>
        /// A null version, or one still Created or Acquired, counts as not committed; every other
        /// state counts as committed.
        /// </summary>
        public static Boolean IsCommitted(this SharedFlowServerObjectVersion version)
        {
            return version != null && version.State != ServerObjectVersionState.Created && version.State != ServerObjectVersionState.Acquired;
        }

        /// <summary>
        /// Converts the stored check-in time to the local time zone of the machine running this
        /// code; the version must not be null.
        /// </summary>
        public static DateTime CheckInTimeLocal(this SharedFlowServerObjectVersion version)
        {
            return version.CheckInTime.ToLocalTime();
        }

        /// <summary>
        /// Numbering starts at 1 when there is no previous version, otherwise it is the previous
        /// number plus one, e.g. 4 gives 5.
        /// </summary>
        public static Int32 NextVersionNumber(this SharedFlowServerObjectVersion version)
        {
            if (version == null)
            {
                return 1;
            }

            return version.VersionNumber + 1;
        }
    }
}
