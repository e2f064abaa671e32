/*
 * Picks the step view model class from the kind of step instance. The checks run in a fixed order,
 * and the first match wins. A step that matches no branch gets null. isHistorical is passed only
 * to user and machine steps.
 */
using ElbeRix.Flow.Engine.Runtime.Step;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution
{
    static class StepViewModelFactory
    {
        public static StepViewModelBase CreateStepViewModelOrNull(WorkflowStepInstance stepInstance, ExecutionViewModel parent, bool isHistorical)
        {
            if (stepInstance.IsUser())
            {
                return new UserStepViewModel(stepInstance.AsUser(), parent, isHistorical);
            }
            else if (stepInstance.IsMachine() && !string.IsNullOrEmpty(stepInstance.AsMachine().ClientMessage))
            {
                // A machine step without a client message skips this branch; unless a later check
                // matches it, the method returns null for it.
                return new MachineStepViewModel(stepInstance.AsMachine(), isHistorical);
            }
            else if (stepInstance.IsPinned())
            {
                return new PinnedUserStepViewModel(stepInstance.AsPinned(), parent);
            }
            else if (stepInstance.IsJoin())
            {
                return new JoinStepViewModel(stepInstance.AsJoin(), parent);
            }
            else if (stepInstance.IsCheckpoint())
            {
                return new CheckpointViewModel(stepInstance.AsCheckpoint());
            }
            else
            {
                // Callers must handle null for unsupported step kinds.
                return null;
            }
        }
    }
}
