/*
 * A flow server object with its metadata, versions, total version count, current editor and a
 * scheduled flag.
 */
namespace ElbeRix.Flow.Communication.DC.WorkflowAdministration
{
#pragma warning disable

    using System;
    using System.Collections.Generic;

    public class SharedFlowServerObject
    {
        public SharedFlowServerObjectMetaData MetaData { get; set; }

        public Guid Identifier { get; set; }

        public List<SharedFlowServerObjectVersion> Versions { get; set; }

        /// <summary>
        /// Set independently of Versions, so it can exceed Versions.Count when only some versions
        /// are included.
        /// </summary>
        public int TotalVersionCount { get; set; }

        public string CurrentEditor { get; set; }

        public bool Scheduled { get; set; }

        /// <summary>
        /// MetaData is created here, and its own constructor creates an empty ApplicationMetaData;
        /// Versions stays null.
        /// </summary>
        public SharedFlowServerObject()
		{
            MetaData = new SharedFlowServerObjectMetaData();
		}

        /// <summary>
        /// Sets the name, type and folder on a fresh metadata object. PublicProperties and
        /// PredefinedWorkflowInput stay null, and so does Versions.
        /// </summary>
        public SharedFlowServerObject(Guid identifier, string name, Guid folderIdentifier, ServerObjectType type)
        {
            this.Identifier = identifier;
            this.MetaData = new SharedFlowServerObjectMetaData
            {
                Name = name,
                Type = type,
                FolderIdentifier = folderIdentifier,
                ApplicationMetaData = new Dictionary<string, string>()
            };
        }
    }

#pragma warning restore
}
