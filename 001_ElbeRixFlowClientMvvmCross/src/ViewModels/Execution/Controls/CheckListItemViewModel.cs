    /*
     * Presents one checklist sub-task as a cell. Text, completion and blurbs come from the
     * sub-task item, and the icon and theme color come from the constructor. Completed items are
     * disabled. The constructor also pushes a darker theme color onto each blurb and builds a
     * prefix for child control identifiers from the parent control's prefix and the item index.
     * The class raises no change notices of its own, so bindings see the values read when they
     * bind.
     */
    using ElbeRix.Flow.Engine.Runtime.UI;
    using Cirrious.MvvmCross.ViewModels;
    using System;
    using System.Collections.Generic;
    using ElbeRix.Flow.Client.MvvmCross.Helpers;
    
    namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls {
        public class CheckListItemViewModel : MvxNotifyPropertyChanged, IExecutionCell {
    
            private CheckListSubTaskErrand checkListSubTaskItem;

            public CheckListItemViewModel(CheckListSubTaskErrand checkListSubTaskItem, string iconString, string themeColor, ControlViewModelBase container, int index) {
                this.checkListSubTaskItem = checkListSubTaskItem;
                IconString = iconString;
                ThemeColor = themeColor;
                ControlViewModel = container;

                // ThemeColor must already be set here, because DarkerThemeColor is computed from
                // it. Each blurb gets the color shifted by the brightness factor -0.15.
                foreach(var subWorkflowBlurb in checkListSubTaskItem.Blurbs)
                {
                    subWorkflowBlurb.DarkerThemeColor = DarkerThemeColor;
                }

                if (container != null) {
                    // D3 pads the index to three digits. For example, a container prefix "p_" with
                    // index 7 gives "p_check_item007_". Without a container, the prefix starts at
                    // "check_item".
                    SubControlPrefix = container.ControlIndexPrefix + "check_item" + index.ToString("D3") + "_";
                }
                else {
                    SubControlPrefix = "check_item" + index.ToString("D3") + "_";
                }
            }
    
            public CheckListSubTaskErrand Model { get { return checkListSubTaskItem; } }
    
            public bool IsCompleted { get { return checkListSubTaskItem.IsCompleted; } }

            public bool IsEnabled { get { return !checkListSubTaskItem.IsCompleted; } }
    
            public string Text { get { return checkListSubTaskItem.Text; } }
    
            public string IconString { get; private set; }

            public Guid ItemId { get { return Model.ItemId; } }
    
            /// <summary>
            /// A new IconSpec is built on each access, at the sub-task icon scale.
            /// </summary>
            public IconSpec IconSpec { get { return new IconSpec(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE); }  }
    
            public string IconIdentifier {
                get {
                    // Returns null when there is no icon string or the icon is not stored at the
                    // sub-task scale. Otherwise it returns the stored icon's native path.
                    if (IconString == null || !App.Instance.IconStorage.Exists(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE)) {
                        return null;
                    }
                    return App.Instance.IconStorage.GetNativeIconPath(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE);
                }
            }

            public string ThemeColor { get; private set; }

            public string DarkerThemeColor { get {
                    return ColorCalculations.ChangeColorBrightness(ThemeColor, -0.15f);
            }}

            /// <summary>
            /// Uses twice the darkening factor of DarkerThemeColor.
            /// </summary>
            public string EvenDarkerThemeColor { get {
                    return ColorCalculations.ChangeColorBrightness(ThemeColor, -0.3f);
            }}

            public IEnumerable<SubworkflowErrandBlurb> Blurbs
            {
                get { return checkListSubTaskItem.Blurbs; }
            }
    
            public bool ShouldTakeFullTabletWidth { get { return true; } }

            public ControlViewModelBase ControlViewModel { get; }

            public string SubControlPrefix {
                get;
                private set;
            }
        }
    }
