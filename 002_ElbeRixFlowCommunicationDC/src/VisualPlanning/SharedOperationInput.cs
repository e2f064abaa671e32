/*
 * Operation input that holds only an operation type string, plus a constant name for it.
 */
namespace ElbeRix.Flow.Communication.DC.VisualPlanning
{
#pragma warning disable

    public class SharedOperationInput
    {
        public const string OPERATION_INPUT_NAME = "OperationInput";

        public string OperationType { get; set; }
    }

#pragma warning restore
}
