/*
 * Header row of the inbox list whose title and description both return the settable HeaderText.
 */
namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Home
{
	public class InboxHeaderViewModel : InboxItemViewModel
	{
		public override string Description
		{
			get
			{
				return this.HeaderText;
			}
		}

		public string HeaderText { get; set; }

		public override string Title
		{
			get 
			{
				return this.HeaderText;
			}
		}
	}
}
