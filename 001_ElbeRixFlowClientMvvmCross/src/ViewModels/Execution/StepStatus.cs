/*
 * Step states are Running or Completed; no other value is declared.
 */
using System.Runtime.CompilerServices;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution
{
    public enum StepStatus
    {
        Running, Completed
    }
}
