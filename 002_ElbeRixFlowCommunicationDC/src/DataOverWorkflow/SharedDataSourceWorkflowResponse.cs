/*
 * Returns a data source workflow's output table together with a total count.
 */
using ElbeRix.Flow.Communication.DC.Engine;

namespace ElbeRix.Flow.Communication.DC.DataOverWorkflow
{
    public class SharedDataSourceWorkflowResponse
    {
        public SharedTable Output { get; set; }
        public int TotalCount { get; set; }
    }
}
