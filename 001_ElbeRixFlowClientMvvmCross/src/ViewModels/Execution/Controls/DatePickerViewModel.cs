/*
 * Binds a date input item, exposing its value as display text and parsing typed text back into it.
 * default(DateTime) marks "no date": it shows as empty when AllowEmpty is set, and as today's date
 * otherwise. Every write goes through ModelValue, which drops the time of day and refreshes
 * ValueText, CanRemove and IsAcceptable.
 */
using System;
using ElbeRix.Flow.Engine.Runtime.UI;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class DatePickerViewModel : InputControlViewModelBase<DateTime>
    {
        public DatePickerViewModel(DatePickerItem model, StepViewModelBase container) : base(model, container)
        {
            Model.Value = model.Value;
        }

        public new DatePickerItem Model { get { return (DatePickerItem)base.Model; } }
        public bool AllowEmpty { get { return Model.AllowEmpty; } }
        public string Prompt { get { return Model.Prompt; } }
        public bool CanRemove { get { return !string.IsNullOrEmpty(ValueText); } }
        public string ValueText
        {
            get
            {
                if (AllowEmpty && Value == default(DateTime))
                    return string.Empty;
                // With AllowEmpty false and no date set, the text shows today's date in the
                // current culture's short date format, while the model still holds
                // default(DateTime).
                var date = Value == default(DateTime) ? DateTime.Today : Value;
                return date.ToString("d");
            }
            set
            {
                // Blank text clears the date only when empty is allowed. Otherwise blank text
                // fails to parse and becomes today's date.
                if (AllowEmpty && string.IsNullOrWhiteSpace(value))
                {
                    this.ModelValue = default(DateTime);
                    return;
                }

                DateTime date;
                if (DateTime.TryParse(value, out date))
                {
                    this.ModelValue = date;
                }
                else
                {
                    // Text that cannot be parsed stores today's date and does not keep the
                    // previous value.
                    this.ModelValue = DateTime.Today;
                }
            }
        }
        public void ClearValue()
        {
            // Clearing is only valid when AllowEmpty is set; the UI can check CanRemove and
            // AllowEmpty beforehand.
            if (!AllowEmpty)
                throw new InvalidOperationException("Can't clear value.");
            ModelValue = default(DateTime);
        }
        public override bool ShouldTakeFullTabletWidth { get { return false; } }
        public bool HasValue { get { return Model.Value != default(DateTime); } }

        protected override DateTime ModelValue
        {
            get { return Model.Value; }
            set
            {
                // Keeps only the date part, so 14:30 on a given day is stored as midnight of that
                // day.
                Model.Value = value.Date;
                RaisePropertyChanged("ValueText");
                RaisePropertyChanged("CanRemove");
                RaisePropertyChanged("IsAcceptable");
            }
        }
    }
}
