/*
 * One version of a flow server object: identity, source version, number, check-in details, active
 * flag, state, messages, dependencies, metadata and errors.
 */
namespace ElbeRix.Flow.Communication.DC.WorkflowAdministration
{
#pragma warning disable

    using System;
    using System.Collections.Generic;

    public class SharedFlowServerObjectVersion
    {
        /// <summary>
        /// Dependencies and metadata start empty so callers can add to them without null checks.
        /// Both message properties stay null until they are set.
        /// </summary>
        public SharedFlowServerObjectVersion()
        {
            this.VersionDependencies = new List<Guid>();
            this.VersionMetaData = new Dictionary<string, string>();
        }

        public Guid VersionIdentifier { get; set; }

        public Guid SourceVersionIdentityOrEmpty { get; set; }

        public Guid ServerObjectIdentifier { get; set; }

        /// <summary>
        /// A plain int that starts at 0 on a new instance; nothing here keeps it in step with other
        /// versions.
        /// </summary>
        public int VersionNumber { get; set; }

        public DateTime CheckInTime { get; set; }

        public string CheckInUser { get; set; }

        public bool IsActiveVersion { get; set; }

        public ServerObjectVersionState State { get; set; }

        public string CommittMessageOrNull { get; set; }

        public string PublishMessageOrNull { get; set; }

        public List<Guid> VersionDependencies { get; set; }

        public Dictionary<string, string> VersionMetaData { get; set; }

        public ServerObjectVersionError Errors { get; set; }
    }

#pragma warning restore
}
