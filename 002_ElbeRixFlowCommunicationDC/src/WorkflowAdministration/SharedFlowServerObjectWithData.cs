/*
 * Pairs a flow server object with its data as a string.
 */
namespace ElbeRix.Flow.Communication.DC.WorkflowAdministration
{
#pragma warning disable

    public class SharedFlowServerObjectWithData
    {
        public SharedFlowServerObject SharedFlowServerObject { get; set; }

        public string Data { get; set; }
    }

#pragma warning restore
}
