/*
 * Pairs a packed connector task with its packed arguments.
 */
namespace ElbeRix.Flow.Communication.DC.WorkflowAdministration
{
#pragma warning disable

    public class SharedAdHocConnectorTask
    {
        public PackedContent PackedConnectorTask { get; set; }

        public PackedContent PackedArguments { get; set; }
    }

#pragma warning restore
}
