/*
 * Exposes a link item's texts, target and link type for display, and a command that passes the
 * target and type to the registered link handling service.
 */
using System;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Strings;
using ElbeRix.Flow.Engine.Runtime.UI;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
	public class LinkViewModel : ControlViewModelBase
	{
		public LinkViewModel(LinkItem model, StepViewModelBase container)
			: base(model, container)
		{
		}

		public new LinkItem Model { get { return (LinkItem)base.Model; } }

		public string LargeText { get { return Model.LargeText; } }
		public string SmallText { get { return Model.SmallText; } }
		public string Uri { get { return Model.URI; } }
		public LinkType Type { get { return Model.Type; } }
		public IMvxCommand FollowLinkCommand
		{
			get
			{
				// A new command is created on each read of the property. The URI and type are read
				// when the command runs, not when it is created.
				return new MvxCommand(() =>
				{
					Mvx.Resolve<ILinkHandlingService>().HandleLink(Uri, Type);
				});
			}
		}
	}
}
