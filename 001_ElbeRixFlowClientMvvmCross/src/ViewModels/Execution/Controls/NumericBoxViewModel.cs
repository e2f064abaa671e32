/*
 * Edits a numeric step as text while the model holds a nullable decimal. Before parsing, input is
 * normalised to the current culture's decimal separator and negative sign. Text that fails to
 * parse, or that mixes "." and ",", leaves the model value null. When the value is read back for
 * display, trailing fractional zeros are trimmed.
 */
using System;
using System.Globalization;
using System.Linq;
using Cirrious.MvvmCross.Plugins.Messenger;
using ElbeRix.Flow.Client.Persistence;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;
using ElbeRix.Flow.Strings;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class NumericBoxViewModel : InputControlViewModelBase<string>
    {
        public NumericBoxViewModel(InputInteractionItem model, StepViewModelBase container)
            : base(model, container)
        {
        }

        public Translations Translations { get { return App.Instance.State.Session.Translations; } }

        public new NumericInputItem Model
        {
            get { return (NumericInputItem)base.Model; }
        }

        public override bool ShouldTakeFullTabletWidth
        {
            get { return false; }
        }

        public string Prompt
        {
            get { return Model.Prompt; }
        }

        private string displayValue;
		public string DisplayValue
        {
            // Falls back to Value until DisplayValue is set, after which the last entered text is
            // shown exactly as typed.
            get { return displayValue ?? Value; }
            set
            {
                this.Value = value;
                this.displayValue = value;
                RaisePropertyChanged("DisplayValue");
                RaisePropertyChanged("Value");
            }
        }

        protected override string ModelValue
        {
            get
            {
                if (Model.Value != null)
                    return RemovePointZero(Model.Value.ToString());
                return string.Empty;
            }
            set
            {
                try
                {
                    decimal parsedValue;
                    // Only a leading sign and a decimal point are accepted. With "," as the
                    // culture's separator, input "1.5" is normalised to "1,5" and parses as 1.5.
                    if (decimal.TryParse(NormalizeDecimals(value), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out parsedValue))
                    {
                        Model.Value = parsedValue;
                    }
                    else
                    {
                        Model.Value = null;
                    }
                }
                catch (Exception)
                {
                    // NormalizeDecimals throws when both "." and "," appear, so input such as
                    // "1.000,5" ends up here and clears the model value.
                    Model.Value = null;
                }
                RaisePropertyChanged("ModelValue");
                RaisePropertyChanged("Value");
                RaisePropertyChanged("IsAcceptable");
            }
        }

        public override bool Completable { get { return true; } }

		private string NormalizeDecimals(string s)
		{
			var decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			if (s.Contains(".") && s.Contains(","))
				throw new Exception(
					String.Format("Cannot determine the number format of {0}",
								  s));
			if (decimalSeparator == ".")
			{
				s = s.Replace(',', '.');
			}
			else if (decimalSeparator == ",")
			{
				s = s.Replace('.', ',');
			}

			var negativeSign = CultureInfo.CurrentCulture.NumberFormat.NegativeSign;
			// When the culture's negative sign differs, every "-" in the text is replaced, not
			// only the leading one.
			if (s.StartsWith("-"))
			{
				if (s[0].ToString() != negativeSign)
				{
					s = s.Replace("-", negativeSign);
				}
			}
			return s;
		}

		private string RemovePointZero(string s)
		{
			if (s.Contains(",") || s.Contains("."))
			{
				// Trimming happens only when a separator is present, so "100" keeps its zeros,
				// "12.500" becomes "12.5" and "3.000" becomes "3".
				s = s.TrimEnd('0');
				return s.TrimEnd(',', '.');
			}
			return s;
		}

		public bool BarcodeWasScanned { get; set; }
	}
}
