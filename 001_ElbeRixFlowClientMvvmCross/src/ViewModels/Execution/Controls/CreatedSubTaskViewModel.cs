/*
 * Shows a created subtask errand with its text, icon, removability and theme-derived colors, all
 * read from the errand or from the values passed in. IsCompleted and IsEnabled both come from
 * IsRemovable: a removable entry is enabled and not completed, and an entry that can't be removed
 * counts as completed. The constructor stamps each blurb with the darker theme color.
 */
using System.Collections.Generic;
using ElbeRix.Flow.Client;
using ElbeRix.Flow.Engine;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Strings;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;


namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls 
{
	public class CreatedSubTaskViewModel
	{
		private readonly CreatedSubTaskErrand createdSubTaskItem;

		public CreatedSubTaskViewModel(CreatedSubTaskErrand createdSubTaskItem, string iconString, string themeColor)
		{
			this.createdSubTaskItem = createdSubTaskItem;
			this.IconString = iconString;
			this.ThemeColor = themeColor;
			// DarkerThemeColor reads ThemeColor, so this loop must run after ThemeColor is
			// assigned above.
			foreach (SubworkflowErrandBlurb blurb in createdSubTaskItem.Blurbs)
				blurb.DarkerThemeColor = DarkerThemeColor;
		}

		public CreatedSubTaskErrand Model { 
			get {
				return createdSubTaskItem; 
			}
		}

		public bool IsRemovable { 
			get {
				return createdSubTaskItem.IsRemovable;
			}
		}

		public string Text
		{
			get {
				return this.createdSubTaskItem.Text;
			}
		}

		public string IconString { get; private set; }

        public IconSpec IconSpec
        {
            get { return new IconSpec(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE); }
        }

        public string IconIdentifier
        {
            get
            {
                // Null when there is no icon string or storage holds no icon at the sub-task
                // scale; otherwise the platform's native path for it.
                if (IconString == null || !App.Instance.IconStorage.Exists(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE))
                    return null;
                else
                    return App.Instance.IconStorage.GetNativeIconPath(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE);
            }
        }

        public bool IsCompleted
        {
			get {
                return !IsRemovable;
            }
        }

		public bool IsEnabled {
			get {
				return IsRemovable;
			}
		}

        public string ThemeColor { get; private set; }
		/// <summary>
		/// Passes -0.15 to ChangeColorBrightness, half the shift that EvenDarkerThemeColor uses
		/// with -0.3.
		/// </summary>
		public string DarkerThemeColor {
			get {
				return ColorCalculations.ChangeColorBrightness(ThemeColor, -0.15f);
			}
		}

		public string EvenDarkerThemeColor
		{
			get
			{
				return ColorCalculations.ChangeColorBrightness(ThemeColor, -0.3f);
			}
		}

		public IEnumerable<SubworkflowErrandBlurb> Blurbs
		{
			get
			{
				return createdSubTaskItem.Blurbs;
			}
		}
    }
}
