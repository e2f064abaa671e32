/*
 * Describes a workflow used as a data source: its identifier and name, the table variable that
 * takes the input, the query settings, and the names of the output table variables.
 */
using System;
using ElbeRix.Flow.Communication.DC.Engine;
using ElbeRix.Flow.Communication.DC.QuerySettings;

namespace ElbeRix.Flow.Communication.DC.DataOverWorkflow
{
    public class SharedDataSourceWorkflowConfig
    {
        public const string INPUT_VARIABLE_NAME = "Input";

        public Guid WorkflowIdentifier { get; set; }
        public string WorkflowName { get; set; }
        public SharedTableVariable Input { get; set; } 
        public SharedQuerySettings QuerySettings { get; set; }
        public SharedDataSourceWorkflowOutput Output { get; set; }
    }
}
