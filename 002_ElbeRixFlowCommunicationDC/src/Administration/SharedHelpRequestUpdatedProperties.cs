/*
 * Holds the status and response comment for updating a help request.
 */
using System;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedHelpRequestUpdatedProperties
    {
        public SharedHelpRequestStatus Status { get; set; }
        public String ResponseComment { get; set; }
    }
}
