/*
 * Holds one pending handover action part. The constructor fixes its status and display text, and a
 * last-action flag can be set afterwards.
 */
using Cirrious.MvvmCross.ViewModels;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
	public class PendingHandoverActionViewModel : MvxViewModel
	{
		public PendingHandoverActionViewModel(ElbeRix.Flow.Client.Runtime.PendingWorkflowActionPartStatus status, string text)
		{
			this.Status = status;
			this.Text = text;
		}

		public ElbeRix.Flow.Client.Runtime.PendingWorkflowActionPartStatus Status {
			get;private set;
		}

		public string Text {
			get;private set;
		}

		/// <summary>
		/// This is the only settable member, and the constructor leaves it false.
		/// </summary>
		public bool LastAction {
			get;
			set;
		}
	}
}
