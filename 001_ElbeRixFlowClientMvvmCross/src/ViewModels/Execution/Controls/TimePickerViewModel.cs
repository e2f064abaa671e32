/*
 * Binds a time-of-day input to its model, keeping the value as an "HH:mm" string. Set values are
 * parsed and then re-formatted through SetValue. GetValueAsDateTime reads the stored string back,
 * and ValueText shows it in the same format. Clearing is allowed only when the model allows an
 * empty value. Each change raises events for ModelValue, ValueText and IsAcceptable together.
 */
using System;
using System.Globalization;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Engine.Runtime.UI;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class TimePickerViewModel : InputControlViewModelBase<String>
    {
        public TimePickerItem Model => (TimePickerItem)base.Model;

        public TimePickerViewModel(TimePickerItem model, StepViewModelBase container)
            : base(model, container)
        {
            // Assigns the model's own value back to the model.
            Model.Value = model.Value;
        }

        public override bool ShouldTakeFullTabletWidth => false;
        public bool AllowEmpty => Model.AllowEmpty;
        /// <summary>
        /// Becomes false once ValueText is empty, which happens only when Value is empty and
        /// AllowEmpty is set.
        /// </summary>
        public bool CanRemove => !string.IsNullOrEmpty(ValueText);

        void RaiseValueChanged()
        {
            RaisePropertyChanged("ModelValue");
            RaisePropertyChanged("ValueText");
            RaisePropertyChanged("IsAcceptable");
        }

        protected override string ModelValue
        {
            get
            {
                return Model.Value;
            }
            set
            {
                Model.Value = value;
            }
        }

        public string Prompt
        {
            get
            {
                return Model.Prompt;
            }
            set
            {
                Model.Prompt = value;
            }
        }

        public void ClearValue()
        {
            if (!AllowEmpty)
            {
                // Clearing is refused when an empty value is not allowed.
                throw new InvalidOperationException("Clear value require allow empty");
            }
            Value = string.Empty;
            RaiseValueChanged();
        }

        /// <summary>
        /// Keeps only hours and minutes in 24-hour form, so 14:05:30 is stored as "14:05" and the
        /// seconds are lost.
        /// </summary>
        public void SetValue(DateTime datetime)
        {
            Value = datetime.ToString("HH:mm", CultureInfo.InvariantCulture);
            RaiseValueChanged();
        }

        public string ValueText
        {
            get
            {
                // When empty values are not allowed, an empty Value falls through to the parser
                // and shows as "00:00".
                if (string.IsNullOrEmpty(Value) && AllowEmpty)
                    return string.Empty;

                return GetValueAsDateTime().ToString("HH:mm", CultureInfo.InvariantCulture);
            }
            set
            {
                // When AllowEmpty is set, blank or whitespace input writes an empty string to the
                // model.
                if (AllowEmpty && string.IsNullOrWhiteSpace(value))
                {
                    ModelValue = string.Empty;
                    RaiseValueChanged();
                    return;
                }

                DateTime date;
                // Parses with the current culture. Text that cannot be parsed is replaced by the
                // current time and does not raise an error.
                if (DateTime.TryParse(value, out date))
                {
                    SetValue(date);
                }
                else
                {
                    SetValue(DateTime.Now);
                }
            }
        }

        /// <summary>
        /// Tries "HH:mm:ss" first, then "HH:mm". If both fail it returns midnight. For example,
        /// "07:30" fails the first format and succeeds with the second. The date part comes from
        /// the parser, not from the stored string.
        /// </summary>
        public DateTime GetValueAsDateTime()
        {
            DateTime datetime;
            if (DateTime.TryParseExact(Value, "HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out datetime))
            {
                return datetime;
            }

            if (DateTime.TryParseExact(Value, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out datetime))
            {
                return datetime;
            }

            if (DateTime.TryParseExact("00:00", "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out datetime))
            {
                return datetime;
            }

            return DateTime.Now;
        }
    }
}
