/*
 * Presents one Inbox as a menu entry: it forwards the inbox's title, description, icon and running
 * state, counts unconsumed workflows for a badge, and derives darker shades and badge colors from
 * the inbox theme colors. Every value is computed on each read, so bindings get the inbox's
 * current data when they re-read.
 */
using System;
using ElbeRix.Flow.Client.Runtime.Menu;
using System.Linq;
using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Home
{
	public class InboxMenuItemViewModel : WorkflowMenuItemViewModel
	{
		private RuntimeSessionExceptionHandlingBus sessionBus;

		public InboxMenuItemViewModel(Inbox inbox, RuntimeSessionExceptionHandlingBus sessionBus)
		{
			this.Inbox = inbox;
			this.sessionBus = sessionBus;
		}

		public override string IconString
		{
			get
			{
				// Returns null when no inbox is set, rather than dereferencing it.
				return Inbox?.IconString;
			}
		}

		public bool HasRunningWorkflow
		{
			get
			{
				return this.Inbox.HasRunningWorkflow;
			}
		}

		/// <summary>
		/// Gets the inbox.
		/// </summary>
		/// <value>The inbox.</value>
		public Inbox Inbox { get; private set; }

		/// <summary>
		/// Gets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title
		{
			get { return Inbox.Title; }
		}
			
		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get { return Inbox.Description; }
		}

		public int BadgeValue
		{
			get
			{
				// Counts workflows not yet consumed, e.g. five workflows of which two are consumed
				// give a badge of 3.
				return Inbox.ResumableWorkflows.Where (e => !e.IsConsumed).Count ();
			}
		}

		public string InboxThemeColor
		{
			get
			{
				// A null or empty theme color falls back to a fixed color, so the darker shade and
				// badge colors below always get a non-empty input.
				if (String.IsNullOrEmpty (Inbox.ThemeColor))
					return "#D0DEEF";
				return Inbox.ThemeColor;
			}
		}

		public string DarkerInboxThemeColor
		{
			get 
			{
				return ColorCalculations.ChangeColorBrightness (this.InboxThemeColor, -0.05f);
			}
		}

		public string SecondThemeColor
		{
			get
			{
				// Unlike the main theme color this has no fallback, so the darker shade below
				// receives whatever the inbox holds.
				return Inbox.SecondThemeColor;
			}
		}

		public string DarkerSecondThemeColor
		{
			get 
			{
				return ColorCalculations.ChangeColorBrightness (this.SecondThemeColor, -0.05f);
			}
		}

		public string ThirdThemeColor
		{
			get
			{
				return Inbox.ThirdThemeColor;
			}
		}

		public string DarkerThirdThemeColor
		{
			get 
			{
				return ColorCalculations.ChangeColorBrightness (this.ThirdThemeColor, -0.05f);
			}
		}

		public IconSpec IconSpec
		{
			get
			{
				// Full scale here, whereas execution rows use the reduced tablet scale.
				return new IconSpec (this.IconString, 1f);
			}
		}

		public string IconIdentifier
		{
			get { 
				// Without an icon string no identifier is produced and icon storage is not
				// queried.
				if (IconString == null)
					return null;
				return App.Instance.IconStorage.GetNativeIconPath(IconString, 1f); 
			}
		}

		public string BadgeBackColor
		{
			get
			{
				return "#FFFFFF";
			}
		}

		public string BadgeStrokeColor
		{
			get
			{
				if (String.IsNullOrEmpty (this.InboxThemeColor))
					return "#FFFFFF";
				// The stroke is darkened by 0.15 and the text below by 0.30, so the text is darker
				// than the stroke and both are darker than the 0.05 shade.
				return ColorCalculations.ChangeColorBrightness (this.InboxThemeColor, -0.15f);
			}
		}

		public string BadgeTextColor
		{
			get
			{
				if (String.IsNullOrEmpty (this.InboxThemeColor))
					return "#FFFFFF";
				return ColorCalculations.ChangeColorBrightness (this.InboxThemeColor, -0.30f);
			}
		}

		public bool IsEnabled
		{
			get
			{
				// Menu entries are always enabled, unlike execution rows, which disable once
				// consumed.
				return true;
			}
		}
	}
}
