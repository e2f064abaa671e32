/*
 * Read-only view model that hands a record field item's label, text and large-font flag to the
 * view. It reads each value from the item on every access and does not cache it.
 */
using ElbeRix.Flow.Engine.Runtime.UI;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class RecordFieldViewModel : ControlViewModelBase
    {
        public RecordFieldViewModel(RecordFieldItem model, StepViewModelBase container)
            : base(model, container)
        {
        }

        public RecordFieldItem Model { get { return (RecordFieldItem) base.Model; } }

        public string Label { get { return Model.Label; } }

        public string Text { get { return Model.Text; } }

        public bool UseLargeFont { get { return Model.UseLargeFont; } }
    }
}
