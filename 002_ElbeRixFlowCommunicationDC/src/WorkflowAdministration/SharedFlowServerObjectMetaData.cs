/*
 * Metadata of a flow server object: name, folder, type, deleted flag, string metadata, public
 * property descriptions and predefined workflow input.
 */
namespace ElbeRix.Flow.Communication.DC.WorkflowAdministration
{
#pragma warning disable

    using System;
    using System.Collections.Generic;

    public class SharedFlowServerObjectMetaData
    {
        public SharedFlowServerObjectMetaData()
        {
            // Only ApplicationMetaData is created here, using the default case-sensitive string
            // comparer; PublicProperties stays null.
            this.ApplicationMetaData = new Dictionary<string, string>();
        }

        public string Name { get; set; }

        public Guid FolderIdentifier { get; set; }

        public Dictionary<string, string> ApplicationMetaData { get; set; }

        public List<SharedPublicPropertyDescription> PublicProperties { get; set; }

        public bool Deleted { get; set; }

        public ServerObjectType Type { get; set; }

        public SharedPredefinedWorkflowInput PredefinedWorkflowInput { get; set; }
    }

#pragma warning restore
}
