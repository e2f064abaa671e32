/*
 * Groups up to four control view models into one row: the input is copied into a list, and each
 * row slot reads that list by position.
 */
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;
using System.Collections.Generic;
using System.Linq;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution
{
    public class ControlRow
    {
        private List<ControlViewModelBase> controls;

        public ControlRow(IEnumerable<ControlViewModelBase> controls)
        {
            this.controls = controls.ToList();
        }

        /// <summary>
        /// Exposes the stored list through a read-only interface.
        /// </summary>
        public IReadOnlyList<ControlViewModelBase> Controls
        {
            get { return controls; }
        }

        public ControlViewModelBase Control1
        {
            // Control1 to Control4 index positions 0 to 3; with fewer controls, the missing slots
            // throw ArgumentOutOfRangeException.
            get { return controls[0]; }
        }

        public ControlViewModelBase Control2
        {
            get { return controls[1]; }
        }

        public ControlViewModelBase Control3
        {
            get { return controls[2]; }
        }

        public ControlViewModelBase Control4
        {
            get { return controls[3]; }
        }
    }
}
