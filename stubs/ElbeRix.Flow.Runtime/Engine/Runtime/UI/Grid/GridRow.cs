// Stand-in for the maker's workflow engine: a grid row; its cells keep their values as invariant text.
using Newtonsoft.Json;

namespace ElbeRix.Flow.Engine.Runtime.UI.Grid
{
	[JsonObject]
	public class GridRow : IEnumerable<GridCell>
	{
		public Guid Identifier { get; set; } = Guid.NewGuid();
		public GridRowState State { get; set; }
		public bool IsReadOnly { get; set; }
		public string Style { get; set; }
		public bool IsSelected { get; set; }

		/// <summary>One text per column.</summary>
		[JsonProperty]
		internal List<string> Values { get; set; } = new List<string>();

		[JsonIgnore]
		internal GridItem Grid { get; set; }

		public GridCell this[int columnIndex] => GridCell.Create(this, columnIndex);

		public IEnumerator<GridCell> GetEnumerator() => Enumerable.Range(0, Grid.Columns.Count).Select(i => this[i]).GetEnumerator();

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

		public void UpdateRowStyle(string style)
		{
			Style = style;
		}

		internal string Get(int index) => index < Values.Count ? Values[index] : null;

		internal void Set(int index, string value)
		{
			while (Values.Count <= index)
				Values.Add(null);
			Values[index] = value;
		}
	}

	/// <summary>All rows, deleted ones too (as the definition gave them, they stay, marked).</summary>
	public class GridRowCollection : List<GridRow>
	{
		public IEnumerable<GridRow> AllRows => this;
		public IEnumerable<GridRow> VisibleRows => this.Where(r => r.State != GridRowState.Deleted);
		public int VisibleCount => VisibleRows.Count();
		public GridRow this[Guid rowId] => Find(r => r.Identifier == rowId);
	}
}
