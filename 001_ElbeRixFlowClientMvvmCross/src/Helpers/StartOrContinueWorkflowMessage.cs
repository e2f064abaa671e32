/*
 * Messenger message asking to start or continue a workflow named by a single Guid, with string
 * parameters and an optional result from an external app. It is built either from a Guid or from a
 * parameter dictionary. In the dictionary, the "workflowID" entry supplies the Guid and every
 * other entry is copied into WorkFlowParameters.
 */
using System;
using System.Collections.Generic;
using Cirrious.MvvmCross.Plugins.Messenger;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class StartOrContinueWorkflowMessage : MvxMessage
    {
        /// <summary>
        /// Stays Guid.Empty when the dictionary constructor finds no valid "workflowID" entry.
        /// </summary>
        public Guid WorkflowIdentity { get; set; } // this can be a WorkflowID or a ExecutionID

        /// <summary>
        /// Public field that starts empty and is filled only by the dictionary constructor.
        /// </summary>
        public Dictionary<string, string> WorkFlowParameters = new Dictionary<string, string>();

        /// <summary>
        /// Null unless a caller assigns it.
        /// </summary>
        public ContinueFromExternalAppMessageExtension ContinueFromExternalAppMessageOrNull { get; set; }

        public StartOrContinueWorkflowMessage(object sender, Guid workflowIdentity)
            : base(sender)
        {
            WorkflowIdentity = workflowIdentity;
        }


        public StartOrContinueWorkflowMessage(object sender, Dictionary<string, string> parameters)
            : base(sender)
        {
            foreach (var keyvalue in parameters)
            {
                // The key must match exactly, including case.
                if (keyvalue.Key == "workflowID")
                {
                    Guid workflowID;
                    // An unparsable value ends the constructor: later entries are not copied and
                    // the Guid stays empty. For {a:1, workflowID:"x", b:2} only a is copied, and
                    // which entries come before the bad one depends on the dictionary's
                    // enumeration order.
                    if (!Guid.TryParse(keyvalue.Value, out workflowID))
                        return;
                    WorkflowIdentity = workflowID;
                    continue;
                }
                this.WorkFlowParameters.Add(keyvalue.Key, keyvalue.Value);
            }
        }
    }

    /// <summary>
    /// Result of returning from an external app: a success flag and the Guid of the control to
    /// update.
    /// </summary>
    public class ContinueFromExternalAppMessageExtension
    {
        public bool Success { get; private set; }
        public Guid ControlToUpdateID { get; private set; }

        public ContinueFromExternalAppMessageExtension(bool success, Guid controlToUpdateId)
        {
            Success = success;
            ControlToUpdateID = controlToUpdateId;
        }
    }
}
