/*
 * Two plain data holders for list section headers: one holds only a title, and the
 * pending-transactions header adds a help-request refresh command and flags for its visibility and
 * refreshing state. Neither raises change notifications, so values set after binding are not
 * pushed to views.
 */
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;
using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.Plugins.Location;
using System.Runtime.Serialization.Json;
using System.ServiceModel;

 
using ElbeRix.Flow.Client;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
	public class SuitcaseHeaderViewModel
	{
		public string Title { get; set; }

		public SuitcaseHeaderViewModel()
		{ }
	}

	public class PendingTransactionsHeaderViewModel
	{
		public string Title { get; set; }
		public IMvxCommand HelpRequestRefreshCommand { get; set; }
		public bool HelpRequestRefreshVisible { get; set; }
		public bool IsProgressRefreshing { get; set; }

		public PendingTransactionsHeaderViewModel()
		{ }
	}
}
