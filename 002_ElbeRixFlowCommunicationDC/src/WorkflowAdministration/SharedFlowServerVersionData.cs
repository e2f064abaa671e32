/*
 * Data of one server object version: identifier, data string, dependency Guids and errors. There
 * is no constructor, so VersionDependencies stays null until set.
 */
namespace ElbeRix.Flow.Communication.DC.WorkflowAdministration
{
#pragma warning disable

    using System;
    using System.Collections.Generic;

    public class SharedFlowServerVersionData
    {
        public Guid VersionIdentifier { get; set; }

        public string Data { get; set; }

        public List<Guid> VersionDependencies { get; set; }

        public ServerObjectVersionError Errors { get; set; }
    }

#pragma warning restore
}
