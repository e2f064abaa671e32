/*
 * Holds one display row of a list presentation: two lines of text, a style and an optional
 * hyperlink, tied to the control view model that owns it. Selecting the row runs an async command
 * that opens the link through the link handling service. The command can run only when the link
 * has non-whitespace text.
 */
using System;
using System.Threading.Tasks;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using Cirrious.CrossCore;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class ListPresentationRowViewModel : IExecutionCell, IControlSubcellIndex
    {

        public string LargeText { get; private set; }

        public string SmallText { get; private set; }

        public string HyperLink { get; private set; }

        public bool ShowLinkIcon
        {
            get { return !string.IsNullOrEmpty(HyperLink); }
        }

        public string Style { get; private set; }

        public bool ShouldTakeFullTabletWidth
        {
            get { return true; }
        }

        public IMvxCommand RowSelectedCommand { get; private set; }

        public ControlViewModelBase ControlViewModel
        {
            get;
        }

        public string SubControlPrefix { get; set; }

        public ListPresentationRowViewModel(
            string largeText,
            string smallText,
            string hyperLink,
            string style,
            ControlViewModelBase controlViewModel)
        {
            LargeText = largeText;
            SmallText = smallText;
            HyperLink = hyperLink;
            Style = style;
            ControlViewModel = controlViewModel;

            // The can-execute lambda reads HyperLink each time it is evaluated, but HyperLink is
            // assigned only in this constructor.
            RowSelectedCommand
                = new AsyncCommand(
                    RowSelected,
                    () => !String.IsNullOrWhiteSpace(HyperLink));
        }

        Task RowSelected()
        {
            return Task.Run(() =>
            {
                string url = HyperLink;
                if (!HyperLink.ToUpper().StartsWith("HTTP://") && !HyperLink.ToUpper().StartsWith("HTTPS://"))
                {
                    url = "http://" + HyperLink;
                }
                // This runs inside Task.Run, so the service is resolved and called off the calling
                // thread.
                Mvx.Resolve<ILinkHandlingService>().HandleLink(url, LinkType.Web);
            });
        }
    }
}
