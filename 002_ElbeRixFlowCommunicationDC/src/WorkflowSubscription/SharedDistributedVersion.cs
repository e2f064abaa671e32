/*
 * Record of a distributed version: the version and server object Guids, a comment, a time, the
 * origin version number and whether its data was saved on disc.
 */
namespace ElbeRix.Flow.Communication.DC.WorkflowSubscription
{
#pragma warning disable

    using System;

    public class SharedDistributedVersion
    {
        public Guid VersionIdentifier { get; set; }

        public Guid ServerObjectIdentifier { get; set; }

        public string Comment { get; set; }

        public DateTime When { get; set; }

        public int OriginVersionNumber { get; set; }

        public bool VersionDataSavedOnDisc { get; set; }
    }

#pragma warning restore
}
