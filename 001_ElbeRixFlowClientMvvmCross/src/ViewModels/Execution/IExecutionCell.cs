/*
 * Contract for an execution cell: a read-only ControlViewModel for the control the cell shows, and
 * a flag telling the layout whether the cell spans the full tablet width.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;
using ElbeRix.Flow.Strings;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers.Events;
using Cirrious.CrossCore.Core;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution
{
    /// <summary>
    /// Both members are getter-only, so implementers decide how and when the values are set.
    /// </summary>
    public interface IExecutionCell
    {
        // If control should take full width of Tablet
        bool ShouldTakeFullTabletWidth { get; }

        /// <summary>
        /// Gets the control view model.
        /// </summary>
        /// <value>The control view model.</value>
        ControlViewModelBase ControlViewModel { get; }

    }
}
