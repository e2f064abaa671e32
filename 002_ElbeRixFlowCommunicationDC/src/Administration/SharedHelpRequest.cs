/*
 * Carries one help request raised on a workflow execution: who asked, which handover, execution,
 * workflow, version and process it concerns, when, the request and response comments, and its
 * status.
 */
using System;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedHelpRequest
    {
        public String Id { get; set; }
        public String Login { get; set; }
        public Guid HandoverId { get; set; }
        public Guid ExecutionId { get; set; }
        public Guid Workflow { get; set; }
        public string WorkflowName { get; set; }
        public Guid WorkflowVersion { get; set; }
        public Guid ProcessIdentity { get; set; }
        public DateTime TimeStamp { get; set; }
        public string RequestComment { get; set; }
        public string ResponseComment { get; set; }
        /// <summary>
        /// Packed content of the execution the request refers to.
        /// </summary>
        public PackedContent DeliverableExecution { get; set; }
        public SharedHelpRequestStatus Status { get; set; }
        public string LanguageCode { get; set; }
        public string ErrorMessage { get; set; }
        public string InstanceName { get; set; }
        public string TransactionName { get; set; }
    }
}
