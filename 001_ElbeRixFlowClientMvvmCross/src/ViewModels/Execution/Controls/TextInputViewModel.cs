/*
 * Binds a text input control to its model's string value. It also exposes the model's input
 * options for the view. The text set through ValueText is written to both the model and the base
 * Value, and change events are raised for both.
 */
using System;
using System.Linq;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Strings;
using ElbeRix.Flow.Client.MvvmCross.Helpers;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class TextInputViewModel : InputControlViewModelBase<String>
    {
        public TextInputViewModel(TextInputItem model, StepViewModelBase container)
            : base(model, container)
        {

        }

        /// <summary>
        /// Reads the translations from the app's current session on every access.
        /// </summary>
        public Translations Translations => App.Instance.State.Session.Translations;

        public TextInputItem Model => (TextInputItem)base.Model;
        public override bool ShouldTakeFullTabletWidth => false;

        public string Prompt => Model.Prompt;
        public bool AllowEmpty => Model.AllowEmpty;
        public bool Multiline => Model.Multiline;
        public bool ForceUppercase => Model.ForceUppercase;
        public bool EnableSuggestions => Model.EnableSuggestions;
        public bool AutoTrim => Model.AutoTrim;
        public bool PasswordMask => Model.PasswordMask;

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


        /// <summary>
        /// Reads straight from the model. Writes update the model and the base Value together.
        /// </summary>
        public string ValueText
        {
            get
            {
                return ModelValue;
            }
            set
            {
                // A value containing the "•" character is dropped, which leaves the model, Value
                // and their events unchanged.
                if (!value.Contains("•"))
                {
                    ModelValue = value;
                    Value = value;
                    RaisePropertyChanged("ModelValue");
                    RaisePropertyChanged("Value");
                }
            }
        }

        public override bool Completable => true;
        public bool ForceNumericInput => Model.ForceNumericInput;
        public bool ForceUrlInput => Model.ForceUrlInput;
        public bool ForceEmailInput => Model.ForceEmailInput;
        public bool BarcodeWasScanned { get; set; }
    }
}
