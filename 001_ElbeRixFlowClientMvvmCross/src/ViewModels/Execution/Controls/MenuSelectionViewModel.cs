/*
 * Binds a single-choice menu step to the model's SelectedIndex. Writes through SelectedIndex go to
 * ModelValue, which stores the index on the model and notifies the selected text and label colour
 * so the view refreshes them together. Acceptance is taken from the model's IsOutputAcceptable.
 */
using System.Collections.Generic;
using ElbeRix.Flow.Client.Persistence;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Strings;
using ElbeRix.Framework;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class MenuSelectionViewModel : InputControlViewModelBase<int>
    {
        private bool isShowingSelectionDialog;
        public MenuSelectionViewModel(MenuSelectionItem model, StepViewModelBase container)
            : base(model, container)
        {
        }

        public new MenuSelectionItem Model { get { return (MenuSelectionItem)base.Model; } }

        public string Prompt
        {
            get { return Model.Prompt; }
        }

        protected override int ModelValue
        {
            get
            {
                return Model.SelectedIndex;
            }
            set
            {
                Model.SelectedIndex = value;
                RaisePropertyChanged("ModelValue");
                RaisePropertyChanged("IsAcceptable");
                RaisePropertyChanged("SelectedRowText");
                RaisePropertyChanged("LargeLabelColor");
            }
        }

        public List<MenuRow> Rows
        {
            get
            {
                return Model.Rows;
            }
        }

        public string SelectedRowText
        {
            get
            {
                // Indexes Rows directly with SelectedIndex, so the index must lie within Rows for
                // the text to be read.
                return Model.Rows[Model.SelectedIndex].DisplayText;
            }
        }

        public string LargeLabelColor
        {
            get
            {
                // Grey only when the model has an empty option and index 0 is selected; every
                // other case is blue.
                if (Model.HasEmptyOption && (SelectedIndex == 0))
                    return "#AAAAAA";

                return "#00AAE5";
            }
        }

        public int SelectedIndex
        {
            // Public alias for ModelValue, so setting it raises the same notifications.
            get { return ModelValue; }
            set { ModelValue = value; }
        }

        public override bool IsAcceptable
        {
            get
            {
                return Model.IsOutputAcceptable;
            }
        }

        public bool IsShowingSelectionDialog
        {
            get { return isShowingSelectionDialog; }
            set { isShowingSelectionDialog = value; RaisePropertyChanged("IsShowingSelectionDialog"); }
        }
    }
}
