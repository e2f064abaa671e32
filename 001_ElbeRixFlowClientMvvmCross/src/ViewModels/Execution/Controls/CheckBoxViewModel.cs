    /*
     * Binds a single check box to its item by reading and writing the item's Value directly.
     * Acceptability comes from the item's IsOutputAcceptable instead of the base rule, so the item
     * decides which state lets the step continue.
     */
    using ElbeRix.Flow.Client.MvvmCross.ViewModels;
    using ElbeRix.Flow.Engine.Runtime.UI;
    using Cirrious.CrossCore;
    using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;

    namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
    {
        public class CheckBoxViewModel : InputControlViewModelBase<bool>
        {
            public CheckBoxViewModel(CheckBoxItem model, StepViewModelBase container) : base(model, container)
            {
            }

            public new CheckBoxItem Model {
                get { return (CheckBoxItem)base.Model; }
            }

            public override bool IsAcceptable
            {
                get
                {
                    return Model.IsOutputAcceptable;
                }
            }

            /// <summary>
            /// Unlike the checklist item and exit cells, a check box does not take the full tablet
            /// width.
            /// </summary>
            public override bool ShouldTakeFullTabletWidth { get { return false; } }

            protected override bool ModelValue
            {
                get { return Model.Value; }
                // The setter raises no change notice itself.
                set { Model.Value = value; }
            }

            public string Prompt
            {
                get { return Model.Prompt; }
            }
        }
    }
