/*
 * Event data naming the control view model that changed, together with the number of sub cells it
 * had before the update.
 */
#region Using Statements

using System;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;
using ElbeRix.Flow.Engine.Runtime.UI;

#endregion

public class UserStepControlsChangedEventArgs : EventArgs
{
    public UserStepControlsChangedEventArgs( ControlViewModelBase control, int subCellsBeforeUpdate )
    {
        this.ChangedControl = control;
        this.SubCellsBeforeUpdate = subCellsBeforeUpdate;
    }

    public ControlViewModelBase ChangedControl { get; private set; }

    public int SubCellsBeforeUpdate { get; private set; }
}
