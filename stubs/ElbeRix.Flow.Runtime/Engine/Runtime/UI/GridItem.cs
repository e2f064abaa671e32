// Stand-in for the maker's workflow engine: a table the user fills in row by row.
using System.Runtime.Serialization;

namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class GridItem : InputInteractionItem
	{
		public bool AllowAdd { get; set; }
		public bool AllowDelete { get; set; }
		public bool IsSelectable { get; set; }
		public bool MultiSelect { get; set; }

		/// <summary>The style rows are given once edited.</summary>
		public string Style { get; set; }

		public List<GridColumn> Columns { get; set; } = new List<GridColumn>();
		public GridRowCollection Rows { get; set; } = new GridRowCollection();

		public GridRow AppendRow()
		{
			var row = new GridRow { State = GridRowState.Added, Grid = this };
			Rows.Add(row);
			return row;
		}

		/// <summary>An added row goes; a row of the definition stays, marked deleted.</summary>
		public void DeleteRow(Guid rowId)
		{
			var row = Rows[rowId];
			if (row.State == GridRowState.Added)
				Rows.Remove(row);
			else
				row.State = GridRowState.Deleted;
			row.IsSelected = false;
		}

		public override bool IsOutputAcceptable => Rows.VisibleCount > 0 || AllowEmpty;

		/// <summary>Each row's visible cells, "|" between cells and ";" between rows.</summary>
		internal override string Output => Rows.VisibleCount == 0 ? null
			: string.Join("; ", Rows.VisibleRows.Select(r => string.Join(" | ", r.Where(c => c.Column.IsVisible).Select(c => c.DisplayText))));

		internal override bool IsWide => true;

		[OnDeserialized]
		void JoinRows(StreamingContext context)
		{
			Rows.ForEach(r => r.Grid = this);
		}
	}
}
