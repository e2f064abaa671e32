/*
 * Asks for a workflow to run as a data source. It carries the input rows as a SharedTable, query
 * settings, the output variable to return, a language code, two cache flags and the external
 * credentials to use. SharedDataSourceWorkflowResponse carries the reply.
 */
using ElbeRix.Flow.Communication.DC.Authentication;
using ElbeRix.Flow.Communication.DC.Engine;
using ElbeRix.Flow.Communication.DC.QuerySettings;
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC.DataOverWorkflow
{
    public class SharedDataSourceWorkflowRequest
    {
        public Guid WorkflowIdentifier { get; set; }
        public string LanguageCode { get; set; }
        public bool RefreshWorkflowCache { get; set; }
        public bool UseIndividualCache { get; set; }
        public SharedTable Input { get; set; }
        public SharedQuerySettings QuerySettings { get; set; }
        public string OutputVariableName { get; set; }
        public List<SharedExternalCredential> ExternalCredentials { get; set; }
    }
}
