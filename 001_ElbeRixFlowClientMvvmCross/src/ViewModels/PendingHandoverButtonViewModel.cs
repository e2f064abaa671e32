/*
 * Backs the button row of a pending handover. It holds the delete, try-again and get-help commands
 * and texts, and mirrors status values read from the parent PendingHandoverViewModel. The
 * constructor copies those values once, and after that only the get-help command refreshes them.
 * That command pushes the typed comment to the parent, awaits the parent's help request, re-reads
 * six values and raises change notices for them so bound views update.
 */
using System;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Plugins.Messenger;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using Cirrious.CrossCore;
using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Communication.Failures;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
	public class PendingHandoverButtonViewModel: MvxViewModel
	{
		/// <summary>
		/// Supplies the status, color and visibility values and receives help requests. It is read
		/// at construction and again after each help request.
		/// </summary>
		readonly PendingHandoverViewModel parent;
		private string _comment;

		public PendingHandoverButtonViewModel (PendingHandoverViewModel parent, 
											IMvxCommand deleteCommand, 
											IMvxCommand tryAgainCommand, 
											string deleteText,
											string tryAgainText,
											string getHelpText,
											bool featureAvailable)
		{
			this.parent = parent;

			this.DeleteCommand = deleteCommand;
			this.TryAgainCommand = tryAgainCommand;
			this.GetHelpCommand = new AsyncCommand(async () => {
				// The comment is copied to the parent before RequestHelp runs, so the parent holds
				// the current text when its request starts.
				parent.Comment = this.Comment;
				await parent.RequestHelp ();
				this.HelpRequestStatus = parent.GetHelpRequestText;
				this.HelpRequestStatusColor = parent.GetHelpRequestTextColor;
				this.HelpRequestStatusVisible = parent.SendHelpButtonHidden;
				// The send button shows only when the parent allows it and featureAvailable was
				// true at construction; the lambda captures that flag.
				this.HelpRequestSendVisible = parent.SendHelpButtonVisible && featureAvailable;
				this.TryAgainVisible = parent.ShouldShowTryAgain();
				this.DeleteVisible = parent.ShouldShowDelete();

				// These auto-properties raise no notices of their own, so each refreshed value is
				// announced here by name.
				RaisePropertyChanged("HelpRequestStatus");
				RaisePropertyChanged("HelpRequestStatusColor");
				RaisePropertyChanged("HelpRequestStatusVisible");
				RaisePropertyChanged("HelpRequestSendVisible");
				RaisePropertyChanged("TryAgainVisible");
				RaisePropertyChanged("DeleteVisible");
			});
			this.DeleteText = deleteText;
			this.TryAgainText = tryAgainText;
			this.GetHelpText = getHelpText;

			// This is the initial snapshot of the parent's state. It makes the same reads as the
			// get-help command but raises no notices.
			this.HelpRequestStatus = parent.GetHelpRequestText;
			this.HelpRequestStatusColor = parent.GetHelpRequestTextColor;
			this.HelpRequestStatusVisible = parent.SendHelpButtonHidden;
			this.HelpRequestSendVisible = parent.SendHelpButtonVisible && featureAvailable;
			this.FieldAvailable = featureAvailable;
			this.TryAgainColor = parent.TryAgainColor;
			this.GetHelpPlaceholder = parent.AskForHelpPlaceholder;
			this.HelpRequestResponseHeader = parent.HelpRequestResponseHeader;
			this.HelpRequestResponseComment = parent.HelpRequestResponseComment;
			this.IsHelpRequestResponseCommentVisible = parent.IsHelpRequestResponseCommentVisible;
			this.TryAgainVisible = parent.ShouldShowTryAgain();
			this.DeleteVisible = parent.ShouldShowDelete();
		}

		public bool FieldAvailable {
			get ;
			private set;
		}

		public string DeleteText{
			get;
			private set;
		}

		public string TryAgainText{
			get;
			private set;
		}

		public string GetHelpText{
			get;
			private set;
		}

		public string HelpRequestStatus{
			get;
			set;
		}

		public string HelpRequestStatusColor{
			get;
			set;
		}

		public string TryAgainColor{
			get;
			private set;
		}

		public bool HelpRequestSendVisible{
			get;
			set;
		}

		public bool HelpRequestStatusVisible{
			get;
			set;
		}

		public bool TryAgainVisible{
			get;
			set;
		}

		public bool DeleteVisible{
			get;
			set;
		}

		public IMvxCommand DeleteCommand { get; private set; }
		public IMvxCommand TryAgainCommand { get; private set; }
		public IMvxCommand GetHelpCommand { get; private set; }
		public string GetHelpPlaceholder { get; private set; }
		public string HelpRequestResponseHeader{ get; private set; }
		public string HelpRequestResponseComment{ get; private set; }
		public bool IsHelpRequestResponseCommentVisible{ get; private set; }

		/// <summary>
		/// Unlike most properties here, this one raises a change notice on each set. GetHelpCommand
		/// reads it when sending.
		/// </summary>
		public string Comment {
			set {
				this._comment = value;
				this.RaisePropertyChanged ("Comment");
			}
			get { 
				return this._comment; 
			}
		}
	}
}
