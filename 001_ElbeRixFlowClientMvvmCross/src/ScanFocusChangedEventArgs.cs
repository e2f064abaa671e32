/*
 * Event data naming the control view model that now holds scan focus.
 */
using System;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;

public class ScanFocusChangedEventArgs : EventArgs
{
    public ControlViewModelBase FocusedControlViewModel;
}
