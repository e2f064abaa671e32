// Stand-in for the maker's workflow engine: a grid column; its Kind (Text, Numeric, Computed, Checkbox, ValueList) makes its cells.
using Newtonsoft.Json;

namespace ElbeRix.Flow.Engine.Runtime.UI.Grid
{
	public class GridColumn
	{
		[JsonProperty]
		internal string Kind { get; set; }

		public string Title { get; set; }
		public bool IsVisible { get; set; } = true;
		public GridColumnSize Size { get; set; }
		public GridColumnSizeMode SizeMode { get; set; }

		[JsonProperty]
		internal bool IsEditable { get; set; } = true;

		[JsonProperty]
		internal string Color { get; set; }

		/// <summary>A computed column: the product of these columns' numbers.</summary>
		[JsonProperty]
		internal List<int> Factors { get; set; }

		/// <summary>A value-list column: the keys and texts to choose from.</summary>
		[JsonProperty]
		internal List<ValueListEntry> ValueList { get; set; }
	}

	public class CheckboxColumn : GridColumn
	{
	}

	public class ValueListEntry
	{
		public string Key { get; set; }
		public string DisplayText { get; set; }
	}
}
