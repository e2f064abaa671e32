/*
 * Holds the title cell at the top of a file gallery's sub-cells; it takes the full tablet width,
 * reports the gallery as its control and uses the gallery's index prefix unchanged.
 */
using ElbeRix.Flow.Client;
using ElbeRix.Flow.Engine;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Strings;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;


namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls 
{
	public class FileReferenceHeaderViewModel : MvxViewModel, IExecutionCell
	{
		private readonly FileGalleryViewModel parent;

		public FileReferenceHeaderViewModel (string title, FileGalleryViewModel parent)
		{
			this.parent = parent;
			this.Title = title;
			ControlViewModel = parent;
		}

		public string Title {
			get;
			private set;
		}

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
