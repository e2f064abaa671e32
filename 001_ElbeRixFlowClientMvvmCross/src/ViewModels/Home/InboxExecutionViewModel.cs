/*
 * Wraps one ResumableWorkflow as an inbox list row, exposing its title, description, timestamp and
 * status flags, plus a darker theme shade and icon data derived from it. Nothing is cached: each
 * getter reads the wrapped workflow again, so bindings see its current state whenever they
 * re-read.
 */
using System;
using ElbeRix.Flow.Client.Runtime.Menu;
using ElbeRix.Flow.Strings;
using ElbeRix.Flow.Client.MvvmCross.Helpers;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Home
{
	public class InboxExecutionViewModel : InboxItemViewModel
	{
		/// <summary>
		/// Scale factor passed to both IconSpec and the native icon path lookup, so both icon forms
		/// of a row use the same reduced size.
		/// </summary>
		public static readonly float TABLET_INBOX_ICON_SCALE = 0.7f;

		private readonly ResumableWorkflow executionInfo;
		private readonly string fromLabelText;

		public InboxExecutionViewModel(ResumableWorkflow executionInfo, Translations translations)
		{
			this.executionInfo = executionInfo;
			this.fromLabelText = translations.From;
		}

		public ResumableWorkflow ResumableWorkflow
		{
			get { return this.executionInfo; }
		}

		public override string Title
		{
			get { return this.executionInfo.Title; }
		}

		public override string Description
		{
			get { return this.executionInfo.Description; }
		}
			
		public string TimeStampString
		{
			get
			{
				// Formatted with the default ToString of the current culture, with no custom
				// pattern.
				return this.executionInfo.Timestamp.ToString ();
			}
		}

		public DateTime? TimeStamp
		{
			get
			{
				return this.executionInfo.Timestamp;
			}
		}

		public bool IsEnabled
		{
			get
			{
				// A consumed workflow is shown disabled; every other one is enabled.
				return !this.IsConsumed;
			}
		}
			
		public bool IsRunning
		{
			get
			{
				return this.executionInfo.IsRunning;
			}
		}
			
		public bool IsConsumed
		{
			get
			{
				return this.executionInfo.IsConsumed;
			}
		}
			
		public bool IsImportant
		{
			get
			{
				return this.executionInfo.IsImportant;
			}
		}

		public bool IsStarred
		{
			get
			{
				return this.executionInfo.IsStarred;
			}
		}
			
		public string WorkflowThemeColor
		{
			get
			{
				return executionInfo.ThemeColor;
			}
		}

		public string DarkerWorkflowThemeColor
		{
			get 
			{
				// Uses the same -0.05 brightness step as the inbox menu uses for its darker theme
				// colors.
				return ColorCalculations.ChangeColorBrightness (this.WorkflowThemeColor, -0.05f);
			}
		}

		public IconSpec IconSpec
		{
			get
			{
				return new IconSpec (this.executionInfo.IconString, TABLET_INBOX_ICON_SCALE);
			}
		}

		public string IconIdentifier
		{
			get { 
				// Without an icon string the row gets no identifier and icon storage is never
				// queried.
				if (executionInfo.IconString == null)
					return null;
				return App.Instance.IconStorage.GetNativeIconPath(executionInfo.IconString, TABLET_INBOX_ICON_SCALE);
			}
		}

	}
}
