/*
 * Maps a grid cell model to the matching row-detail cell view model. It checks the text, numeric,
 * computed, check and value-list kinds in that order and builds the first kind that matches.
 */
using ElbeRix.Flow.Client.Persistence;
using ElbeRix.Flow.Engine.Runtime.UI.Grid;
using ElbeRix.Framework;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.GridView
{
    static class GridCellViewModelFactory
    {
        public static GridRowDetailViewModel.CellViewModel CreateCellViewModel(GridCell model, GridRowDetailViewModel gridRowDetailViewModel)
        {
            if (model.IsText())
                return new GridRowDetailViewModel.TextCellViewModel(model.AsText(), gridRowDetailViewModel);
            if (model.IsNumeric())
                return new GridRowDetailViewModel.NumericCellViewModel(model.AsNumeric(), gridRowDetailViewModel);
            if (model.IsComputed())
                return new GridRowDetailViewModel.ComputedCellViewModel(model.AsComputed(), gridRowDetailViewModel);
            if (model.IsCheck())
                return new GridRowDetailViewModel.CheckboxCellViewModel(model.AsCheck(), gridRowDetailViewModel);
            if (model.IsValueList())
                return new GridRowDetailViewModel.ValueListCellViewModel(model.AsValueList(), gridRowDetailViewModel);

            // Reached only when the cell matches none of the five kinds.
            throw new ProgrammerSanityException("Unknown Grid celltype");
        }
    }
}
