/*
 * Carries a request to start a workflow over the MvvmCross messenger: the workflow's Guid goes
 * into WorkflowIdentity and any other string parameters go into WorkFlowParameters.
 */
using Cirrious.MvvmCross.Plugins.Messenger;
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class StartWorkflowMessage:MvxMessage
    {
        private const string WORKFLOW_ID = "workflowID";

        public Guid WorkflowIdentity { get; set; }

        public Dictionary<string, string> WorkFlowParameters = new Dictionary<string, string>();

        public StartWorkflowMessage(object sender, Guid workflowIdentity) : base(sender)
        {
            WorkflowIdentity = workflowIdentity;
        }

        /// <summary>
        /// Splits a flat key/value map: the "workflowID" entry is parsed into WorkflowIdentity and
        /// every other entry is copied into WorkFlowParameters.
        /// </summary>
        public StartWorkflowMessage(object sender, Dictionary<string, string> parameters) : base(sender)
        {
            foreach (var param in parameters)
            {
                if (param.Key == WORKFLOW_ID)
                {
                    Guid result;
                    // If the id is not a valid Guid, the constructor returns at once, so entries
                    // later in the enumeration are never copied.
                    if (Guid.TryParse(param.Value, out result))
                        WorkflowIdentity = result;
                    else
                        return;
                }
                else
                    WorkFlowParameters.Add(param.Key, param.Value);
            }
        }
    }
}
