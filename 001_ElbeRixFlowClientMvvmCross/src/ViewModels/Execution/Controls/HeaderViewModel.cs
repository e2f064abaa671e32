/*
 * Exposes a header item's text together with the header color of the app's active theme, which is
 * read again each time TextColor is read.
 */
using ElbeRix.Flow.Engine.Runtime.UI;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
	public class HeaderViewModel : ControlViewModelBase
	{
		public HeaderViewModel(HeaderItem model, StepViewModelBase container)
			: base(model, container)
		{
		}

		public new HeaderItem Model { get { return (HeaderItem)base.Model; } }

		public string Text { get { return Model.Text; } }
		public string TextColor { get { return App.Instance.ActiveTheme.ColorHexCodeHeader; } }
	}
}
