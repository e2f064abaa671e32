/*
 * Lists the table variable names that a data source workflow outputs.
 */
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC.DataOverWorkflow
{
    public class SharedDataSourceWorkflowOutput
    {
        public List<String> TableVariableNames { get; set; }
    }
}
