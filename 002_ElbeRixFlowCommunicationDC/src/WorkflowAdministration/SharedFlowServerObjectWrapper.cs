/*
 * Wraps a flow server object reference that may be null.
 */
namespace ElbeRix.Flow.Communication.DC.WorkflowAdministration
{
#pragma warning disable

    public class SharedFlowServerObjectWrapper
    {
        public SharedFlowServerObject ServerObjectOrNull { get; set; }
    }

#pragma warning restore
}
