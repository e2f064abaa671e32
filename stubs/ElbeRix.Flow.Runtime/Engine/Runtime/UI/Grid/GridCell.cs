// Stand-in for the maker's workflow engine: a cell of a grid row, of the kind of its column.
using System.Globalization;

namespace ElbeRix.Flow.Engine.Runtime.UI.Grid
{
	public class GridCell
	{
		GridRow row;
		int index;

		internal static GridCell Create(GridRow row, int index)
		{
			GridCell cell;
			switch (row.Grid.Columns[index].Kind)
			{
				case "Numeric": cell = new NumericCell(); break;
				case "Computed": cell = new ComputedCell(); break;
				case "Checkbox": cell = new CheckboxCell(); break;
				case "ValueList": cell = new ValueListCell(); break;
				default: cell = new TextCell(); break;
			}
			cell.row = row;
			cell.index = index;
			return cell;
		}

		public GridColumn Column => row.Grid.Columns[index];
		public string ColumnTitle => Column.Title;
		public string CellColor => Column.Color;
		public ColumnStyle ColumnColorStyle => new ColumnStyle { Color = Column.Color };

		internal string Text
		{
			get => row.Get(index);
			set => row.Set(index, value);
		}

		internal decimal? Number => decimal.TryParse(Text, NumberStyles.Number, CultureInfo.InvariantCulture, out var number) ? number : (decimal?)null;

		internal GridCell Sibling(int columnIndex) => row[columnIndex];

		public virtual string DisplayText => Text;
		public virtual bool HasValue => !string.IsNullOrEmpty(DisplayText);
		public bool IsEditable => Column.IsEditable && !IsComputed() && !row.IsReadOnly && !row.Grid.Template.IsReadOnly;

		public bool IsText() => this is TextCell;
		public bool IsNumeric() => this is NumericCell;
		public bool IsComputed() => this is ComputedCell;
		public bool IsCheck() => this is CheckboxCell;
		public bool IsValueList() => this is ValueListCell;
		public TextCell AsText() => (TextCell)this;
		public NumericCell AsNumeric() => (NumericCell)this;
		public ComputedCell AsComputed() => (ComputedCell)this;
		public CheckboxCell AsCheck() => (CheckboxCell)this;
		public ValueListCell AsValueList() => (ValueListCell)this;

		public class ColumnStyle
		{
			public string Color { get; set; }
		}
	}

	public class TextCell : GridCell
	{
		public string Value
		{
			get => Text;
			set => Text = value;
		}
	}

	public class NumericCell : GridCell
	{
		public decimal? Value
		{
			get => Number;
			set => Text = value?.ToString(CultureInfo.InvariantCulture);
		}

		public override string DisplayText => Value?.ToString(CultureInfo.CurrentCulture);
	}

	/// <summary>The product of the column's factor columns, when each has a number.</summary>
	public class ComputedCell : GridCell
	{
		decimal? Value
		{
			get
			{
				var factors = Column.Factors.Select(f => Sibling(f).Number).ToList();
				return factors.Any(f => f == null) ? null : factors.Aggregate(1m, (product, f) => product * f.Value);
			}
		}

		public override string DisplayText => Value?.ToString(CultureInfo.CurrentCulture);
	}

	public class CheckboxCell : GridCell
	{
		public bool Value
		{
			get => Text == "true";
			set => Text = value ? "true" : "false";
		}

		public override string DisplayText => Value ? "✓" : "";
	}

	public class ValueListCell : GridCell
	{
		public string SelectedEntryKeyOrNull
		{
			get => Text;
			set => Text = value;
		}

		public IEnumerable<ValueListEntry> ValueListOrNull => Column.ValueList;

		public override string DisplayText => ValueListOrNull?.FirstOrDefault(e => e.Key == Text)?.DisplayText ?? Text;
	}
}
