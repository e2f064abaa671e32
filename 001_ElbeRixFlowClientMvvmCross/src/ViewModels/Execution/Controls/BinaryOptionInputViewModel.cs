    /*
     * Binds a two-option input to its item by reading and writing the item's two flags directly.
     * Setting either option to true clears the other first, so at most one is true, though both
     * can be false. Every set raises notices for both flags and for IsAcceptable, so bound views
     * and exit buttons refresh together. The base class's boolean value maps onto option one only.
     */
    using ElbeRix.Flow.Engine.Runtime.UI;
    
    namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
    {
        public class BinaryOptionInputViewModel : InputControlViewModelBase<bool>
        {
            public BinaryOptionInputViewModel(BinaryOptionInputItem model, StepViewModelBase container)
                : base(model, container)
            {
                // The commands only ever select an option; clearing one happens only by setting
                // the properties.
                SelectOptionOneCommand = new Cirrious.MvvmCross.ViewModels.MvxCommand(delegate {
                    this.IsOptionOne = true;
                });
                SelectOptionTwoCommand = new Cirrious.MvvmCross.ViewModels.MvxCommand(delegate {
                        this.IsOptionTwo = true;
                });
            }

            public new BinaryOptionInputItem Model { get { return (BinaryOptionInputItem)base.Model; } }

            public bool RefuseOptionOne { get { return Model.RefuseOptionOne; } }

            public string OptionOneText {get { return Model.OptionOneText; }}
            public string OptionTwoText { get { return Model.OptionTwoText; } }

            public bool IsOptionOne {
                get { return Model.IsOptionOne; }
                set {
                    // The other flag is cleared before this one is set, so both are never true at
                    // once. Setting false leaves the other flag as it was, so both can end up
                    // false.
                    if (value) Model.IsOptionTwo = false;
                    Model.IsOptionOne = value;
                    RaisePropertyChanged(nameof(IsOptionOne));
                    RaisePropertyChanged(nameof(IsOptionTwo));
                    RaisePropertyChanged(nameof(IsAcceptable));
                }
            }
            public bool IsOptionTwo {
                get { return Model.IsOptionTwo; }
                set {
                    if (value) Model.IsOptionOne = false;
                    Model.IsOptionTwo = value;
                    RaisePropertyChanged(nameof(IsOptionOne));
                    RaisePropertyChanged(nameof(IsOptionTwo));
                    RaisePropertyChanged(nameof(IsAcceptable));
                }
            }

            /// <summary>
            /// True selects option one. False only clears option one and does not select option
            /// two.
            /// </summary>
            protected override bool ModelValue
            {
                get { return IsOptionOne; }
                set { IsOptionOne = value; }
            }

            public Cirrious.MvvmCross.ViewModels.IMvxCommand SelectOptionOneCommand { get; private set; }
            public Cirrious.MvvmCross.ViewModels.IMvxCommand SelectOptionTwoCommand { get; private set; }
        }
    }
