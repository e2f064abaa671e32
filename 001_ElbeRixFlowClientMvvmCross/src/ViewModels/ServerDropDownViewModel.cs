/*
 * Pairs a server display name with its URL for a drop-down list.
 */
namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
	public class ServerDropDownViewModel
	{
		public string ServerName {
			get;
			set;
		}

		public string Url {
			get;
			set;
		}
	}
}
