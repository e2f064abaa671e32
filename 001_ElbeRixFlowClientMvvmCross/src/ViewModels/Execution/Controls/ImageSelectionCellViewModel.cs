/*
 * Represents one selectable image of an image selection control, and keeps its selected state on
 * the item cell model itself. Choosing a cell toggles it. In single-select mode all sibling cells
 * are cleared first, so at most one stays selected. Each change makes the parent control raise
 * IsAcceptable again.
 */
using System.Linq;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Framework.Util;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
	public class ImageSelectionCellViewModel : MvxNotifyPropertyChanged
	{
		private readonly ImageSelectionItemCell model;
		private readonly ImageSelectionViewModel container;
		private readonly int index;
		internal ImageSelectionCellViewModel(ImageSelectionItemCell model, ImageSelectionViewModel container, int index)
		{
			this.model = model;
			this.container = container;
			this.index = index;
			ItemSelectedCommand = new MvxCommand(() => SelectItem());
		}

		private void SelectItem()
		{
			if (container.MultiSelect)
			{
				IsSelected = !IsSelected;
			}
			else
			{
				// The current state is captured before clearing, because clearing also sets this
				// cell to false. Choosing the already selected cell therefore leaves no cell
				// selected.
				var wasSelected = IsSelected;
				container.Cells.ToList().ForEach(cell => cell.IsSelected = false);
				IsSelected = !wasSelected;
			}
		}

		public bool SelectedSingleSelection { get { return !Container.MultiSelect && IsSelected; } }
		public ImageSelectionViewModel Container { get { return this.container; } }
		public string ImageUrl { get { return this.model.Url; } }
		public string Text { get { return this.model.Text; } }
		public IMvxCommand ItemSelectedCommand { get; private set; }
		public bool IsSelected
		{
			get { return this.model.IsSelected; }
			set
			{
				this.model.IsSelected = value;
				container.RaisePropertyChanged("IsAcceptable");
				RaisePropertyChanged("IsSelected");
				RaisePropertyChanged("SelectedSingleSelection");
			}
		}

		public string SubControlPrefix
		{
			get
			{
				// Combines the parent control's prefix with this cell's position padded to three
				// digits, so "control03_" and index 7 give "control03_image007_".
				return container.ControlIndexPrefix + "image" + index.ToString("D3") + "_";
			}
		}
	}
}
