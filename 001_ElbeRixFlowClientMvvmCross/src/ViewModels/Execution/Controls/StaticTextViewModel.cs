/*
 * Read-only view model that passes a static text item's text to the view, reading it from the item
 * on each access.
 */
using ElbeRix.Flow.Engine.Runtime.UI;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class StaticTextViewModel: ControlViewModelBase
    {
        public StaticTextViewModel(StaticTextItem model, StepViewModelBase container)
            : base(model, container)
        {
        }

        public StaticTextItem Model { get { return (StaticTextItem)base.Model; } }

        public string Text { get { return Model.Text; } }
    }
}
