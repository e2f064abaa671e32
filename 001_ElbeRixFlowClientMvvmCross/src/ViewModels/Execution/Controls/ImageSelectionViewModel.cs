/*
 * Wraps each cell of an image selection item in a cell view model that knows its position, and
 * reports the item's selected indices as the control value. Selection is changed through the
 * cells, not through Value.
 */
using System.Collections.Generic;
using System.Linq;
using ElbeRix.Flow.Engine.Runtime.UI;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
	public class ImageSelectionViewModel : InputControlViewModelBase<IEnumerable<int>>
	{
		private readonly List<ImageSelectionCellViewModel> cells;
		public ImageSelectionViewModel(ImageSelectionItem model, StepViewModelBase container)
			: base(model, container)
		{
			cells = model.Cells.Select((c, i) => new ImageSelectionCellViewModel(c, this, i)).ToList();
		}

		public new ImageSelectionItem Model { get { return (ImageSelectionItem)base.Model; } }

		public IEnumerable<ImageSelectionCellViewModel> Cells { get { return cells; } }

		public string Prompt { get { return Model.Prompt; } }

		public bool MultiSelect { get { return this.Model.Template.MultiSelect; } }

		protected override IEnumerable<int> ModelValue
		{
			get
			{
				return Model.SelectedIndices;
			}
			set
			{
				// Selection lives on the cell models, so assigning here only refreshes
				// IsAcceptable; reads still come from the model's selected indices.
				RaisePropertyChanged("IsAcceptable");
			}
		}
	}
}
