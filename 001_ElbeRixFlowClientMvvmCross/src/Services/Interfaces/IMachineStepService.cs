/*
 * Controls machine steps: showing and hiding them, adding a MachineStepViewModel, and updating its
 * status.
 */
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface IMachineStepService
    {
        void ShowMachineStep();

        void AddMachinStep(MachineStepViewModel machineStep);

        void UpdateMachineStatus(MachineStepViewModel machineStep);

        void HideMachineStep();
    }
}
