/*
 * Holds the display data for one cell of a grid row in the horizontal layout. Every value except
 * the read-only state is fixed when the object is built. That state is looked up live from the
 * parent grid's rows by the stored row id, and EditRow sends that same id back to the parent.
 */
using System;
using System.Linq;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Engine.Runtime.UI.Grid;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.GridView
{
    public class GridHorizontalCellViewModel : IExecutionCell
    {
        private GridViewModel parent;

        /// <summary>
        /// Identifies the row this cell belongs to, both for the read-only lookup and for editing.
        /// </summary>
        private Guid rowId;

        public GridHorizontalCellViewModel(bool isHeader, bool showIcon, bool isLastColumn, string title, string value, Guid rowId, string cellStyle, string rowStyle, GridViewModel parent, string subControlPrefix)
        {
            this.IsHeader = isHeader;
            this.ShowIcon = showIcon;
            this.IsLastColumn = isLastColumn;
            this.Title = title;
            this.Value = value;
            this.rowId = rowId;
            this.CellStyle = cellStyle;
            this.RowStyle = rowStyle;
            this.parent = parent;


            this.SubControlPrefix = subControlPrefix;
        }

        public bool ShowIcon { get; set; }        
        /// <summary>
        /// Searches all rows on each read. Single throws if no row, or more than one row, has this
        /// identifier.
        /// </summary>
        public bool IsReadOnly => parent.Model.Rows.AllRows.Single(row => row.Identifier == rowId).IsReadOnly;
        public bool IsHeader { get; private set; }
        public bool IsLastColumn { get; private set; }
        public string Title { get; private set; }
        public string Value { get; private set; }
        public string CellStyle { get; }
        public string RowStyle { get; }
        public string SubControlPrefix { get; private set; }

        /// <summary>
        /// Forwards to the parent grid together with this cell's row id.
        /// </summary>
        internal void EditRow()
        {
            parent.EditRow(rowId);
        }

        public bool ShouldTakeFullTabletWidth => true;

        public ControlViewModelBase ControlViewModel => parent;
    }
}
