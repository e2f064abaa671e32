/*
 * Provides the common base for the control view models shown in an execution step, and a factory
 * that picks the matching view model for each interaction item model. The base wraps an
 * InteractionItem and keeps its owning step container. It resolves the MvvmCross messenger once,
 * so that OnComplete and MoveToNextCompletable can publish ControlCompletedMessage. Enabled state,
 * focus and scan focus are bindable properties that raise change notifications, and setting scan
 * focus to true also informs the container. A hosting list reads the control's rows through
 * GetControlSubCellViewModels, which by default yields the control itself once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.Calendar;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.GridView;
using ElbeRix.Flow.Client.Persistence;
using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Communication.DC.Administration.Branding;
using ElbeRix.Flow.Engine;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Strings;
using ElbeRix.Framework.Util;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
	public abstract class ControlViewModelBase : MvxNavigatingObject, IExecutionCell
	{
		private IMvxMessenger messenger;
		private bool isEnabled;

		public ControlViewModelBase(InteractionItem model, StepViewModelBase container)
		{
			Model = model;
			IsEnabled = true;
			Container = container;

			// Resolved from the MvvmCross IoC container at construction, so the messenger plugin
			// must be registered before any control view model is created.
			this.messenger = Mvx.Resolve<IMvxMessenger>();
		}

        public string ControlIndexPrefix { get; private set; }

        public void SetControlIndex(int index)
        {
            // Pads the index to at least two digits, so index 3 gives "control03_" and index 120
            // gives "control120_". Until this is called the prefix is null, and sub-cells build
            // their own prefixes on top of it.
            ControlIndexPrefix = "control" + index.ToString("D2") + "_";
        }

        public StepViewModelBase Container { get; }

        public virtual bool ShouldTakeFullTabletWidth { get { return true; } }
        public ControlViewModelBase ControlViewModel
        {
            get { return this; }
        }

        /// <summary>
        /// Subclasses that show several rows override this together with
        /// GetControlSubCellViewModel, and the two must agree on the range of valid positions.
        /// </summary>
        public virtual int ControlSubCellCount
        {
            get { return 1; }
        }

        public IEnumerable<IExecutionCell> GetControlSubCellViewModels()
        {
            // Calls GetControlSubCellViewModel for each position from 0 to ControlSubCellCount -
            // 1. The sequence is lazy, so the overrides run again on every enumeration.
            return Enumerable.Range(0, ControlSubCellCount).Select(i => GetControlSubCellViewModel(i));
        }

        public virtual IExecutionCell GetControlSubCellViewModel(int pos)
        {
            return this;
        }

		public virtual bool IsInputControl { get { return false; } }

		public InteractionItem Model { get; private set; }

		public bool IsEnabled
		{
			get
			{
				return this.isEnabled;
			}
			set
			{
				this.isEnabled = value;
				RaisePropertyChanged("IsEnabled");
			}
		}

		public SharedTheme ActiveTheme { get; private set; }

		public virtual bool IsAcceptable { get { return true; } }

		public virtual bool Completable { get { return false; } }

		public event EventHandler TakeFocusEvent;

		public event EventHandler<MvxValueEventArgs<string>> ScanEvent;

		/// <summary>
		/// Sets IsCompleted and publishes the message only when the control is both completable and
		/// acceptable; in every other case nothing happens and no message is sent.
		/// </summary>
		public virtual void OnComplete()
		{
			if (Completable && IsAcceptable)
			{
				IsCompleted = true;
				this.messenger.Publish(new ControlCompletedMessage(this));
			}
		}

		/// <summary>
		/// Raises no change notification, unlike the other state properties.
		/// </summary>
		public bool IsCompleted { get; set; }

		public void TakeFocus()
		{
			// Focus is set, and its notification raised, before TakeFocusEvent fires, so handlers
			// already see IsFocused as true.
			this.IsFocused = true;
			TakeFocusEvent?.Invoke(this, new TakeFocusEventArgs());
		}

		public void ScannedBarcode(string text)
		{
			// Forwards the scanned text to ScanEvent subscribers, and does nothing if there are
			// none.
			ScanEvent?.Invoke(this, new MvxValueEventArgs<string>(text));
		}

		/// <summary>
		/// Unlike OnComplete, this always publishes the completion message and carries userInvoked
		/// in it. When the control is not completable or not acceptable, IsCompleted is simply left
		/// as it was.
		/// </summary>
		public void MoveToNextCompletable(bool userInvoked = false)
		{
			if (Completable && IsAcceptable)
			{
				IsCompleted = true;
			}

			this.messenger.Publish(new ControlCompletedMessage(this, userInvoked));
		}

		private bool isFocused;

		public bool IsFocused
		{
			get
			{
				return this.isFocused;
			}
			set
			{
				this.isFocused = value;
				RaisePropertyChanged("IsFocused");
			}
		}

		private bool hasScanFocus;

		public bool HasScanFocus
		{
			get
			{
				return this.hasScanFocus;
			}
			set
			{
				// Only a true value notifies the container, which must be a UserStepViewModel or
				// the cast throws InvalidCastException. The notification happens before
				// HasScanFocus is raised.
				this.hasScanFocus = value;
				if (this.hasScanFocus)
				{
					((UserStepViewModel)Container).OnScanFocusChanged(this);
				}
				RaisePropertyChanged("HasScanFocus");
			}
		}
	}

	/// <summary>
	/// Tests the model's runtime type against each item kind in the order written and returns the
	/// view model for the first match.
	/// </summary>
	internal static class ControlViewModelFactory
	{
		public static ControlViewModelBase CreateControlViewModel(InteractionItem model, StepViewModelBase container, ExecutionViewModel parent)
		{
			// Uses an empty job id and no checklist flattening, which matter only for sub-task
			// lists.
			return CreateControlViewModel(model, parent, Guid.Empty, false, container);
		}

		public static ControlViewModelBase CreateControlViewModel(InteractionItem model, ExecutionViewModel parent, Guid jobId, bool flattenChecklist, StepViewModelBase container)
		{
			var textInput = model as TextInputItem;
			if (textInput != null)
			{
				return new TextInputViewModel(textInput, container);
			}

			var checkbox = model as CheckBoxItem;
			if (checkbox != null)
			{
				return new CheckBoxViewModel(checkbox, container);
			}

			var staticText = model as StaticTextItem;
			if (staticText != null)
			{
				return new StaticTextViewModel(staticText, container);
			}

			var header = model as HeaderItem;
			if (header != null)
			{
				return new HeaderViewModel(header, container);
			}

			var numericInput = model as NumericInputItem;
			if (numericInput != null)
			{
				return new NumericBoxViewModel(numericInput, container);
            }

            var datePicker = model as DatePickerItem;
            if (datePicker != null)
            {
                return new DatePickerViewModel(datePicker, container);
            }

            var timePicker = model as TimePickerItem;
            if (timePicker != null)
            {
                return new TimePickerViewModel(timePicker, container);
            }

            var recordField = model as RecordFieldItem;
            if (recordField != null)
            {
                return new RecordFieldViewModel(recordField, container);
            }

			var locationInput = model as LocationInputItem;
			if (locationInput != null)
			{
				return new LocationInputViewModel(locationInput, container);
			}

			var menuSelection = model as MenuSelectionItem;
			if (menuSelection != null)
			{
				return new MenuSelectionViewModel(menuSelection, container);
			}

			var binaryOption = model as BinaryOptionInputItem;
			if (binaryOption != null)
			{
				return new BinaryOptionInputViewModel(binaryOption, container);
			}

			var signature = model as SignatureItem;
			if (signature != null)
			{
				return new SignatureViewModel(signature, container);
			}

			var link = model as LinkItem;
			if (link != null)
			{
				return new LinkViewModel(link, container);
			}

			var imageSelection = model as ImageSelectionItem;
			if (imageSelection != null)
			{
				return new ImageSelectionViewModel(imageSelection, container);
			}

			var camera = model as CameraInputItem;
			if (camera != null)
			{
				return new CameraInputViewModel(camera, container);
			}

			// Sub-task lists are the only items that use parent, jobId and flattenChecklist. With
			// flattening they become a checklist wrapper, otherwise a regular sub-task list, and
			// both take the parent's theme color.
			var subtasklist = model as SubTaskListItem;
			if (subtasklist != null && flattenChecklist)
			{
				return new CheckListSubTaskWrapperViewModel(subtasklist, parent.ThemeColor, jobId, container);
			}

			if (subtasklist != null)
			{
				return new SubTaskListViewModel(subtasklist, parent.ThemeColor, jobId, container);
			}

			var fileGallery = model as FileGalleryItem;
			if (fileGallery != null)
			{
				return new FileGalleryViewModel(fileGallery, container);
			}

			var listPresentation = model as ListPresentationItem;
			if (listPresentation != null)
			{
				return new ListPresentationViewModel(listPresentation, container);
			}

			var listSelection = model as ListSelectionItem;
			if (listSelection != null)
			{
				return new ListSelectionViewModel(listSelection, container);
			}

			var calendar = model as CalendarItem;
			if (calendar != null)
			{
				return new CalendarViewModel(calendar, container);
			}
			var grid = model as GridItem;
			if (grid != null)
			{
				return new GridViewModel(grid, container);
			}

            var imageViewer = model as ImageViewerItem;
            if (imageViewer != null)
            {
                return new ImageViewerViewModel(imageViewer, container);
            }

            var appLauncher = model as ExternalAppLauncherItem;
            if (appLauncher != null)
            {
                return new ExternalAppLauncherViewModel(appLauncher, container);
            }

			// Reached by any item whose type matches none of the kinds tested above.
			throw new NotImplementedException();
		}
	}
}
