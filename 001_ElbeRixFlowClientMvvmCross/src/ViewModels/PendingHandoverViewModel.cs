/*
 * Wraps one pending offline workflow action for a list owned by an OfflineDataViewModel and turns
 * its status and help-request state into texts, colors and enabled flags. RefreshStatus maps the
 * model status to a cached local status, rebuilds the visible action parts and raises change
 * notifications on the main thread. Status-based getters read that cached value, while
 * help-request getters read the model directly. The commands do their model work on a background
 * task: asking for help marks the model with a New request and saves the session, retry resets the
 * model and publishes a TransactionStatusChangeMessage, and delete removes this item from the
 * parent before deleting the model.
 */
using System.Collections.Generic;
using System.Linq;

using Cirrious.MvvmCross.ViewModels;

using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Communication.DC.Administration;
using ElbeRix.Flow.Strings;
using System.Threading.Tasks;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
	public class PendingHandoverViewModel : MvxViewModel
	{
		PendingHandoverTransactionStatus pendingHandoverTransactionStatus;
		bool aditionalErrorInfoShowing;
		readonly Translations translations;
		readonly IPendingWorkflowAction model;
		readonly OfflineDataViewModel parent;
		/// <summary>
		/// Button colors: grey for a disabled delete or retry, blue for an enabled one.
		/// </summary>
		const string GREY = "#ccc";
		const string BLUE = "#00AAE5";

		public PendingHandoverViewModel(IPendingWorkflowAction model, OfflineDataViewModel parent)
		{
			this.model = model;
			this.parent = parent;
			translations = App.Instance.State.RuntimeSession.FlowSession.Translations;
			// RefreshStatus runs before the commands below are assigned, so its CanExecute
			// notifications use null-conditional calls.
			RefreshStatus();
			ToggleAdditionalErrorInfoCommand = new MvxCommand(ToggleErrorShowing);
			// Asking for help is gated by the model, while retry and delete are enabled only while
			// the cached status is Error.
			AskForHelpCommand = new AsyncCommand(AskForHelp, () => model.CanAskForHelp);
			TryAgainCommand = new AsyncCommand(TryAgain, () => ErrorMessageArrowVisible);
			DeleteHandoverCommand = new AsyncCommand(DeleteHandover, () => ErrorMessageArrowVisible);
		}

		public string Identifier
		{
			get { return model.Identifier; }
		}

		void ToggleErrorShowing()
		{
			AditionalErrorInfoShowing = !AditionalErrorInfoShowing;
		}

		public IMvxCommand AskForHelpCommand { get; private set; }
		public IMvxCommand TryAgainCommand { get; private set; }
		public IMvxCommand DeleteHandoverCommand { get; private set; }
		public string ErrorDescription { get { return model.ErrorMessage; } }
		public string DeleteText { get { return translations.Delete.ToUpper(); } }
		public string TryAgainText { get { return translations.TryAgain.ToUpper(); } }
		public string AskForHelpText { get { return translations.AskForHelp.ToUpper(); } }
		public string AskForHelpPlaceholder { get { return translations.HelpRequestPlaceholder; } }
		public bool SendHelpButtonHidden { get { return !SendHelpButtonVisible; } }
		public bool SendHelpButtonVisible
		{
			get
			{
				// Example: no help request, a status other than RetriedWithErrors and a server
				// that supports error handling give true; once AskForHelp sets HasHelpRequest, the
				// button hides.
				if (model.HasHelpRequest == false && model.HelpRequestStatus != SharedHelpRequestStatus.RetriedWithErrors && parent.ServerSupportsErrorHandling)
					return true;
				return false;
			}
		}
		public string GetHelpRequestText { get { return GetHelpRequestStatusText(); } }
		public string GetHelpRequestTextColor { get { return GetHelpRequestStatusColor(); } }
		public string TryAgainColor { get { return GetTryAgainColor(); } }
		public string DeleteColor { get { return GetDeleteButtonColor(); } }
		public bool DeleteEnabled { get { return ShouldShowDelete(); } }
		public bool TryAgainEnabled { get { return ShouldShowTryAgain(); } }
		/// <summary>
		/// Negation of IsHelpRequestResponseCommentVisible.
		/// </summary>
		public bool IsHelpRequestResponseCommentVisibleForMac { get { return !IsHelpRequestResponseCommentVisible; } }
		public string HelpRequestResponseHeader { get; set; }
		public string HelpRequestResponseComment { get { return model.HelpRequestResponseComment; } }

		public bool IsHelpRequestResponseCommentVisible
		{
			get
			{
				return CheckIfHelpRequestResponseCommentIsVisible();
			}
		}

		bool CheckIfHelpRequestResponseCommentIsVisible()
		{
			if (!model.HasHelpRequest)
				return false;
			// A reply is shown only after the request has left New and has a
			// non-blank comment.
			return model.HelpRequestStatus != SharedHelpRequestStatus.New && !string.IsNullOrWhiteSpace(model.HelpRequestResponseComment);
		}

		public bool HasHelpRequest
		{
			get { return model.HasHelpRequest; }
		}

		public string Comment{ get; set;}

		async Task DeleteHandover()
		{
			// If the user declines, nothing is changed.
			var userConfirmation = await Mvx.Resolve<IDialogService>().ShowDialog(translations.DeleteOfflineTransactionHeader, translations.DeleteOfflineTransactionMessage, translations.Yes, translations.No, true);
			if (userConfirmation) 
			{
				// The item leaves the parent list before the model is deleted; if deleting or
				// saving then fails, only an error is shown and the item is not put back.
				parent.RemoveHandoverViewModel(this);
				await Task.Run(() => 
								   {
								   try
									   {
								   	    model.Delete();
								   	    App.Instance.SaveState(App.Instance.State.RuntimeSession);
									   }
								   catch (System.Exception exception)
									   {
		                                // The exception is caught inside the task, so the awaited
		                                // task does not fault; the message is posted through the
		                                // dispatcher because this code runs off the UI thread, and
		                                // it is dropped when no dispatcher resolves.
		                                var dispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();
		                                if(dispatcher != null)
			                                dispatcher.RequestMainThreadAction(() => Mvx.Resolve<IErrorService>().ShowUserError(exception.Message, false));
									   }
								   });

			}
		}

		async Task TryAgain()
		{
			await Task.Run(() => 
							   {
							   // The identifier is read before ResetStatus and sent in the
							   // message. This method does not call RefreshStatus, so the cached
							   // status stays as it is here.
							   var pendingIdentifier = model.Identifier;
							   model.ResetStatus();
							   Mvx.Resolve<IMvxMessenger>().Publish<TransactionStatusChangeMessage>(new TransactionStatusChangeMessage(this, pendingIdentifier));
							   });
		}

		/// <summary>
		/// Public entry to the same work the AskForHelpCommand runs.
		/// </summary>
		public async Task RequestHelp()
		{
			await AskForHelp();
		}

		async Task AskForHelp()
		{
			// These values are read on the calling thread before the background task starts.
			var comment = Comment;
			var errorMessage = ErrorDescription;
			var instanceName = Title;
			// Uses the text of the first part with Error status, or an empty string when there is
			// none. Example: parts Done, Error "Approve", Error "Sign" give "Approve".
			var transactionName = ActionParts.FirstOrDefault(t => t.Status == PendingWorkflowActionPartStatus.Error) != null ? ActionParts.First(t => t.Status == PendingWorkflowActionPartStatus.Error).Text : string.Empty;
			await Task.Run(() => 
							   {
							   model.AskForHelp(comment, errorMessage, instanceName, transactionName);
							   // Set locally right after sending, so the view shows a New request
							   // at once; with HasHelpRequest true and status New,
							   // ShouldShowDelete is false and both delete and retry turn grey.
							   model.HasHelpRequest = true;
							   model.HelpRequestStatus = SharedHelpRequestStatus.New;
							   InvokeOnMainThread(() => 
							   {
								   RaisePropertyChanged("SendHelpButtonVisible");
								   RaisePropertyChanged("SendHelpButtonHidden");
								   RaisePropertyChanged("GetHelpRequestText");
								   RaisePropertyChanged("StatusText");
								   RaisePropertyChanged("GetHelpRequestTextColor");
								   RaisePropertyChanged("DeleteEnabled");
								   RaisePropertyChanged("TryAgainEnabled");
								   RaisePropertyChanged("DeleteColor");
								   RaisePropertyChanged("TryAgainColor");
							   });
							   // The session is saved after the notifications are queued, so the
							   // help-request flags persist.
							   App.Instance.SaveState(App.Instance.State.RuntimeSession);
							   });
			// Runs after the background work has finished.
			parent.RefreshButtonVisibilityCheck();
		}

		public List<PendingHandoverActionViewModel> ActionParts
		{
			get;
			private set;
		}

		public IMvxCommand ToggleAdditionalErrorInfoCommand { get; private set; }

		public string Title { get { return model.Title; } }

		public IconSpec IconSpec
		{
			get { return new IconSpec(model.IconString, 1f); }
		}

		public string IconIdentifier
		{
			get
			{
				if (string.IsNullOrEmpty(model.IconString))
					return null;
				return App.Instance.IconStorage.GetNativeIconPath(model.IconString, 1f);
			}
		}

		public string StatusText
		{
			get
			{
				// Reads the cached status from RefreshStatus, not the model's current status.
				switch (pendingHandoverTransactionStatus)
				{
					case PendingHandoverTransactionStatus.Sent:
						return translations.Sent;
					case PendingHandoverTransactionStatus.Error:
						// An error that has a help request shows the help-request status text
						// instead of the generic error text.
						if (model.HasHelpRequest)
							return GetHelpRequestStatusText();
						return translations.ErrorSeeDetails;
					case PendingHandoverTransactionStatus.Waiting:
						return translations.Waiting;
					default:
						return "";
				}
			}
		}

		public PendingHandoverTransactionStatus Status
		{
			get { return pendingHandoverTransactionStatus; }
		}

		public void RefreshStatus()
		{
			// A model status other than Done, New or Error leaves the cached status as it was;
			// before any match it holds the enum default.
			if (model.Status == PendingWorkflowActionStatus.Done) 
				pendingHandoverTransactionStatus = PendingHandoverTransactionStatus.Sent;
			else if (model.Status == PendingWorkflowActionStatus.New) 
				pendingHandoverTransactionStatus = PendingHandoverTransactionStatus.Waiting;
			else if (model.Status == PendingWorkflowActionStatus.Error) 
				pendingHandoverTransactionStatus = PendingHandoverTransactionStatus.Error;

			// Keeps only parts with ShowInOverview, and builds a new list on each refresh instead
			// of changing the old one.
			ActionParts = model.Parts
				.Where(p => p.ShowInOverview)
					.Select(p => new PendingHandoverActionViewModel(
						p.Status,
					    p.GetOverviewText(App.Instance.State.RuntimeSession.FlowSession.LanguageCode, translations)
					    )).ToList();

			// The final part is flagged LastAction; an empty list flags none.
			if (ActionParts.Any() && ActionParts.LastOrDefault() != null)
				ActionParts.Last().LastAction = true;
			HelpRequestResponseHeader = translations.Response + ": ";
			// Bindings are notified through the main thread.
			InvokeOnMainThread(() =>
			{
			    RaisePropertyChanged("SendHelpButtonVisible");
				RaisePropertyChanged("IsHelpRequestResponseCommentVisible");
				RaisePropertyChanged("StatusText");
				RaisePropertyChanged("StatusTextViewColor");
				RaisePropertyChanged("IsHelpRequestResponseCommentVisibleForMac");
				RaisePropertyChanged("HelpRequestResponseHeader");
				RaisePropertyChanged("DeleteEnabled");
				RaisePropertyChanged("TryAgainEnabled");
				RaisePropertyChanged("DeleteColor");
				RaisePropertyChanged("TryAgainColor");
				RaisePropertyChanged("ActionParts");
				RaisePropertyChanged("ErrorMessageArrowVisible");
				// Retry and delete follow ErrorMessageArrowVisible; they do not exist yet during the
				// first refresh, in the constructor.
				TryAgainCommand?.RaiseCanExecuteChanged();
				DeleteHandoverCommand?.RaiseCanExecuteChanged();
			});
		}

		public string StatusTextViewColor
		{
			get
			{
				return GetStatusColor();
			}
		}

		string GetStatusColor()
		{
			if (pendingHandoverTransactionStatus == PendingHandoverTransactionStatus.Sent)
				return "#009900";
			if (pendingHandoverTransactionStatus == PendingHandoverTransactionStatus.Waiting)
				return "#808080";
			// Error and any unmapped status both fall through to orange.
			return "#FFA500";
		}

		public string ErrorDetails
		{
			get { return model.ErrorMessage; }
		}

		/// <summary>
		/// Also drives CanExecute of the retry and delete commands.
		/// </summary>
		public bool ErrorMessageArrowVisible { get { return pendingHandoverTransactionStatus == PendingHandoverTransactionStatus.Error; } }

		/// <summary>
		/// The setter raises a change even when the value is unchanged.
		/// </summary>
		public bool AditionalErrorInfoShowing
		{
			get
			{
				return aditionalErrorInfoShowing;
			}
			set
			{
				aditionalErrorInfoShowing = value;
				RaisePropertyChanged("AditionalErrorInfoShowing");
			}
		}

		/// <summary>
		/// Delete is blocked only while a help request is New or InProgress. Example: a SentBack
		/// request gives true.
		/// </summary>
		public bool ShouldShowDelete()
		{
			if (model.HasHelpRequest == false) 
				return true;
			if (model.HelpRequestStatus == SharedHelpRequestStatus.New || model.HelpRequestStatus == SharedHelpRequestStatus.InProgress)
				return false;
			return true;
		}
		public bool ShouldShowTryAgain()
		{
			// Retry follows the same rule as delete and is also blocked when the request was
			// cancelled by the administrator; CancelledByUser still allows it.
			return (ShouldShowDelete() && model.HelpRequestStatus != SharedHelpRequestStatus.CancelledByAdministrator);
		}

		public bool ShowSeparator { get; set; }

		string GetHelpRequestStatusText()
		{
			// Returns an empty string with no help request, so StatusText then falls back to its
			// own text.
			if (!model.HasHelpRequest)
				return string.Empty;
			switch (model.HelpRequestStatus)
			{
				case SharedHelpRequestStatus.New:
					return translations.HelpRequestWaitingForResponse;
				case SharedHelpRequestStatus.InProgress:
					return translations.HelpRequestInProgress;
				case SharedHelpRequestStatus.SentBack:
					return translations.HelpRequestSentBackStatus;
				case SharedHelpRequestStatus.RetriedWithErrors:
					return translations.HelpRequestRetriedWithErrors;
				case SharedHelpRequestStatus.CancelledByAdministrator:
				// CancelledByAdministrator and CancelledByUser show the same text.
				case SharedHelpRequestStatus.CancelledByUser:
					return translations.HelpRequestCancelled;
				default:
					return string.Empty;
			}
		}

		string GetHelpRequestStatusColor()
		{
			// Grey is used both with no help request and for any unlisted status.
			if (!model.HasHelpRequest)
				return "#6E6E6E";
			switch (model.HelpRequestStatus)
			{
				case SharedHelpRequestStatus.New:
					return "#57C5EB";
				case SharedHelpRequestStatus.InProgress:
					return "#33CF99";
				case SharedHelpRequestStatus.SentBack:
					return "#F5BB5E";
				case SharedHelpRequestStatus.RetriedWithErrors:
				case SharedHelpRequestStatus.CancelledByAdministrator:
				case SharedHelpRequestStatus.CancelledByUser:
					return "#DF6B7A";
				default:
					return "#6E6E6E";
			}
		}

		string GetTryAgainColor()
		{
			// Example: a request CancelledByAdministrator makes ShouldShowTryAgain false, so retry
			// is grey.
			if (ShouldShowTryAgain() == false)
				return GREY;
			if (!model.HasHelpRequest)
				return BLUE;
			if (model.HelpRequestStatus != SharedHelpRequestStatus.SentBack)
				return BLUE;
			// Green only when the request status is SentBack and retry is allowed.
			return "#0E7F2A";
		}

		string GetDeleteButtonColor()
		{
			// Delete is blue whenever ShouldShowDelete allows it.
			if (ShouldShowDelete() == false)
				return GREY;
			return BLUE;
		}
	}
}
