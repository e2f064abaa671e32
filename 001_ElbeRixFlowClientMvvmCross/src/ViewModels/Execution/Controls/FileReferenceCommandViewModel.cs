/*
 * Supplies the "upload new" cell at the end of a file gallery's sub-cells. It shows a translated
 * label prefixed with "+ " and a fixed dashed line color, and runs the command it is given when
 * clicked. Its sub-control prefix is the gallery's own.
 */
using ElbeRix.Flow.Client;
using ElbeRix.Flow.Engine;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Strings;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;


namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls 
{
	public class FileReferenceCommandViewModel : MvxViewModel, IExecutionCell
	{
		private Translations translations;
		private readonly FileGalleryViewModel parent;

		public FileReferenceCommandViewModel (IMvxCommand itemClickCommand, FileGalleryViewModel parent)
		{
			this.parent = parent;

			ItemClickCommand = itemClickCommand;

			// Translations are read once here, so the label keeps the language current when the
			// cell was built.
			translations = App.Instance.State.RuntimeSession.FlowSession.Translations;
			ControlViewModel = parent;
		}

		public string CommandName {
			get {
				return "+ " + translations.UpploadNew;
			}
		}

		public string DashedLineColor {
			get {
				return "#DADADA";
			}
		}

		public IMvxCommand ItemClickCommand { get; private set; }

		public bool ShouldTakeFullTabletWidth  {
			get {
				return true;
			}
		}

		public ControlViewModelBase ControlViewModel { get; private set; }

		public string SubControlPrefix {
			get {
				return parent.ControlIndexPrefix;
			}
		}
	}
}
