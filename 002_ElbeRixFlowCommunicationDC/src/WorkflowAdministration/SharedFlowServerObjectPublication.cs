/*
 * Data for publishing a server object: the workflow header, a message, the serialized workflow and
 * connector tasks, and publication metadata.
 */
namespace ElbeRix.Flow.Communication.DC.WorkflowAdministration
{
#pragma warning disable

    using System.Collections.Generic;

    public class SharedFlowServerObjectPublication
    {
        public SharedDesignerWorkflowHeader WorkflowHeader { get; set; }

        public string PublishMessage { get; set; }

        public string SerializedWorkflow { get; set; }
		
		public string SerializedConnectorTaskCollection { get; set; }

        /// <summary>
        /// Null until assigned, because nothing here creates it.
        /// </summary>
        public Dictionary<string, string> PublicationMetaData { get; set; }
    }

#pragma warning restore
}
