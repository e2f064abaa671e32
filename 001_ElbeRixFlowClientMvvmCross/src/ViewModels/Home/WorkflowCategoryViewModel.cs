/*
 * Builds the view models for one workflow menu category. The constructor copies the category title
 * and fills Items from the category's visible entries: each startable workflow is wrapped in a
 * StartableWorkflowViewModel and every other entry is treated as an inbox that gets the shared
 * session bus. StartableWorkflowViewModel reads its values from the model and derives a display
 * colour and icon lookups from it.
 */
using System;

using System.Collections.Generic;
using System.Linq;

using Cirrious.MvvmCross.ViewModels;

using ElbeRix.Flow.Client.Runtime.Menu;
using ElbeRix.Flow.Client.MvvmCross.Helpers;

using ElbeRix.Framework.Util;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Home
{
	/// <summary>
	/// Workflow category
	/// </summary>
	public class WorkflowCategoryViewModel : MvxNotifyPropertyChanged
	{		
		public WorkflowCategoryViewModel (Category category, RuntimeSessionExceptionHandlingBus sessionBus)
		{
			Items = new ResettableCollection<WorkflowMenuItemViewModel> ();
			CategoryTitle = category.Title;

			InitItems (category.Items, sessionBus);
		}

		private void InitItems (IEnumerable<WorkflowMenuItem> items, RuntimeSessionExceptionHandlingBus sessionBus)
		{
			// Hidden entries are dropped before wrapping, so Items holds only visible entries, in
			// the category's order, and Reset swaps in the whole list in one call.
			Items.Reset(items
					.Where (i => i.IsVisible)
					.Select (i =>
						{
							// Only startable workflows are built without the session bus; every
							// other item goes down the inbox branch.
							if(!(i is StartableWorkflow))
							{
								return (WorkflowMenuItemViewModel) new InboxMenuItemViewModel (
											i as Inbox, 
											sessionBus);
							}
							else
							{
								return (WorkflowMenuItemViewModel) new StartableWorkflowViewModel (i as StartableWorkflow);
							}
						})
			);
		}

		public string CategoryTitle
		{
			get;
			private set;
		}

		#region Workflows
		public ResettableCollection<WorkflowMenuItemViewModel> Items
		{
			get;
			private set;
		}
		#endregion
	}

	/// <summary>
	/// ViewModel for startable workflows
	/// </summary>
	public class StartableWorkflowViewModel : WorkflowMenuItemViewModel
	{
		public StartableWorkflowViewModel (StartableWorkflow model)
		{
			this.Model = model;
		}

		#region Properties

		public override string IconString
		{
			get { return Model.IconString; }
		}

		public StartableWorkflow Model { get; private set; }

		public Guid Identity
		{
			get { return Model.Identity; }
		}

		public bool IsRunning
		{
			get { return Model.IsRunning; }
		}

		public string Title 
		{ 
			get { return Model.Title; } 
		}
		
		public string Description 
		{ 
			get { return Model.Description; } 
		}

		public bool IsEnabled 
		{ 
			get { return true ; } 
		}

		public string WorkflowThemeColor 
		{ 
			get
			{ 
				// When the model's theme colour is null or empty, "#f2f2f2" is used.
				return Model.ThemeColor.IfNullOrEmpty("#f2f2f2");
			}
		}
		
		public string DarkerThemeColor 
		{
			// Passes -0.05 for the brightness change. Because it reads WorkflowThemeColor, it also
			// applies when the default colour was used.
			get { return ColorCalculations.ChangeColorBrightness (WorkflowThemeColor, -.05f); } 
		}

		public IconSpec IconSpec
		{
			get { return new IconSpec (IconString, 1); }
		}

		public string IconIdentifier
		{
			// Icon storage is not queried when there is no icon string. Otherwise the lookup uses
			// scale 1, the same scale IconSpec uses.
			get { return IconString == null 
				? null 
				: App.Instance.IconStorage.GetNativeIconPath(IconString, 1);  }
		}



		#endregion
	}
}
