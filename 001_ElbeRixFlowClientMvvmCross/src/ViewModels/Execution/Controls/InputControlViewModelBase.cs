/*
 * Base for controls that capture input. Subclasses store the value in the model through
 * ModelValue, and each set through Value then raises change notifications for Value and
 * IsAcceptable. Acceptability comes from the model's IsOutputAcceptable.
 */
using System.Linq.Expressions;
using ElbeRix.Flow.Engine.Runtime.UI;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public abstract class InputControlViewModelBase<TModelValue> : ControlViewModelBase
    {
        public InputControlViewModelBase(InputInteractionItem model, StepViewModelBase container) : base(model, container)
        {
        }

        public new InputInteractionItem Model { get { return (InputInteractionItem)base.Model; } }

        public override bool IsInputControl { get { return true; } }

        /// <summary>
        /// Lets callers refresh IsAcceptable after changing model state directly instead of through
        /// Value.
        /// </summary>
        public void RaiseAcceptableChanged() {
            RaisePropertyChanged("IsAcceptable");
        }

        protected abstract TModelValue ModelValue { get; set; }

        public TModelValue Value
        {
            get
            {
                return ModelValue;
            }
            set
            {
                ModelValue = value;
                RaisePropertyChanged(() => Value);
                RaisePropertyChanged(() => IsAcceptable);
            }
        }

        public override bool IsAcceptable
        {
            get { return Model.IsOutputAcceptable; }
        }
    }
}
