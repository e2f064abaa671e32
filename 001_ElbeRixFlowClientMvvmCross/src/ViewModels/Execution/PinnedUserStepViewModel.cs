/*
 * Shows a pinned step: it turns each interaction item into a control view model, and it takes its
 * icon and theme colour from the step instance. It fills two lists: one holds the controls
 * themselves, and the other holds each control's sub-cell view models in order. The step takes no
 * sub cell in the step layout. Instead it is listed in ContextualViewModel's pinned collection,
 * and that view model sets IsExpanded on it.
 */
using System.Linq;
using System.Collections.Generic;
using ElbeRix.Flow.Engine.Runtime.Step;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Communication.DC.Extensions;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution
{
    public class PinnedUserStepViewModel : StepViewModelBase
    {
        /// <summary>
        /// Copies the icon name and colour from the given step once, at construction; both are
        /// private-set, so the copy stays fixed.
        /// </summary>
        public class PinnedButtonViewModel : MvxViewModel
        {
            public PinnedButtonViewModel(PinnedUserStepViewModel vm)
            {
                IconStringName = vm.IconStringName;
                BackgroundColor = vm.BackgroundColor;
            }

            public string BackgroundColor { get; private set; }

            public string IconStringName { get; private set; }

            public IconSpec IconSpec
            {
                get
                {
                    return new IconSpec(IconStringName, 0.7f);
                }
            }

            public string IconIdentifier
            {
                get
                {
                    if (IconStringName == null) return null;
                    return App.Instance.IconStorage.GetNativeIconPath(IconStringName, 0.7f);
                }
            }          
        }

        /// <summary>
        /// Holds the sub cells of every control in item order; ControlsNotExpanded holds one entry
        /// per control.
        /// </summary>
        public List<object> Controls { get; } = new List<object>();

        public List<object> ControlsNotExpanded { get; } = new List<object>();

        public PinnedUserStepViewModel(PinnedStepInstance stepInstance, ExecutionViewModel parent) : base(stepInstance)
        {
            foreach (var interactionItem in stepInstance.InteractionItems)
            {
                var controlViewModel = ControlViewModelFactory.CreateControlViewModel(interactionItem, this, parent);
                // Example: two items whose controls report 3 and 1 sub cells give 4 entries here
                // and 2 in ControlsNotExpanded; AddRange enumerates the lazy Select immediately.
                var subCellViewModels = Enumerable.Range(0, controlViewModel.ControlSubCellCount)
                    .Select(i => controlViewModel.GetControlSubCellViewModel(i));
                ControlsNotExpanded.Add(controlViewModel);
                Controls.AddRange(subCellViewModels);
            }
            IconStringName = stepInstance.IconStringName;
            // The colour is looked up by index in the active theme; the method name says it falls
            // back to the first entry or empty.
            BackgroundColor = App.Instance.ActiveTheme.HexCodeForIndexOrFirstOrEmpty(stepInstance.BackgroundColorIndex);
        }

        public override int GetStepSubCellCount(LayoutDimension dimension)
        {
            // Zero sub cells keeps the pinned step out of the step layout.
            return 0;
        }

        public string IconStringName { get; private set; }

        public IconSpec IconSpec
        {
            get
            {
                return new IconSpec(IconStringName, 0.7f);
            }
        }

        public string IconIdentifier
        {
            get
            {
                if (IconStringName == null) return null;
                // Returns null when the step has no icon name, instead of asking icon storage.
                return App.Instance.IconStorage.GetNativeIconPath(IconStringName, 0.7f);
            }
        }

        public string BackgroundColor { get; private set; }

        private bool isExpanded;

        /// <summary>
        /// Raises a notification on every set, even when the value is unchanged.
        /// </summary>
        public bool IsExpanded
        {
            get { return isExpanded; }
            set {
                isExpanded = value;
                RaisePropertyChanged("IsExpanded");
            }
        }


    }
}
