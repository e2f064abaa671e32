/*
 * Turns a list presentation item into a flat list of cells, built once at construction: a header
 * with the prompt, then either each group's name followed by its rows or, without groups, all rows
 * in order. The hosting list reads these as sub-cells, and each one gets a prefix made from the
 * control's index and its position.
 */
using System.Collections.Generic;
using System.Linq;
using ElbeRix.Flow.Engine.Runtime.UI;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
	public class ListPresentationViewModel : ControlViewModelBase
	{
		private readonly List<IExecutionCell> items;
		/// <summary>
		/// Returns a fresh list of all the model's rows on every read, separate from the cell list
		/// used for display.
		/// </summary>
		public List<NonSelectableListRow> Items { get { return Model.AllRows.ToList(); } }

		public ListPresentationViewModel(ListPresentationItem model, StepViewModelBase container)
			: base(model, container)
		{
			// Two groups with 2 and 1 rows give 1 header + 2 group cells + 3 row cells = 6
			// sub-cells.
			items = new List<IExecutionCell>();
			items.Add(new ListPresentationHeaderViewModel(this) { Header = model.Prompt });
			if(Model.HasGroups)
			{
				foreach (var group in model.Groups)
				{
					items.Add(new ListPresentationGroupViewModel(this) { Name = group.Text });
					foreach (var row in group.Rows)
					{
						items.Add(new ListPresentationRowViewModel(row.LargeText, row.SmallText, row.Hyperlink, row.Style, this));
					}
				}
			}
			else
			{
				foreach (var row in model.AllRows)
				{
					items.Add(new ListPresentationRowViewModel(row.LargeText, row.SmallText, row.Hyperlink, row.Style, this));
				}
			}
		}

		public new ListPresentationItem Model { get { return (ListPresentationItem)base.Model; } }

		public override int ControlSubCellCount
		{
			get
			{
				return items.Count;
			}
		}

		/// <summary>
		/// Every cell must implement IControlSubcellIndex, and pos must be between 0 and count - 1.
		/// The prefix is assigned again on each call, so "control02_" with pos 4 gives
		/// "control02_004_".
		/// </summary>
		public override IExecutionCell GetControlSubCellViewModel(int pos)
		{
			((IControlSubcellIndex)items[pos]).SubControlPrefix = this.ControlIndexPrefix + pos.ToString("D3") + "_";
			return items[pos];
		}
	}

	/// <summary>
	/// A header row that only carries its text and prefix and points back to its owning control.
	/// </summary>
	public class ListPresentationHeaderViewModel : IExecutionCell, IControlSubcellIndex
	{
		public string Header { get; set; }
		public bool ShouldTakeFullTabletWidth { get { return true; } }
		public string SubControlPrefix { get; set; }

		public ListPresentationHeaderViewModel(ControlViewModelBase controlViewModel)
		{
			this.ControlViewModel = controlViewModel;
		}
		public ControlViewModelBase ControlViewModel { get; }
	}
}
