// Stand-in for the maker's workflow engine: a time field, the time as "HH:mm".
using System.Globalization;

namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class TimePickerItem : InputInteractionItem
	{
		public string Value { get; set; }

		public override bool IsOutputAcceptable => string.IsNullOrWhiteSpace(Value) ? AllowEmpty : TimeSpan.TryParse(Value, CultureInfo.InvariantCulture, out _);

		internal override string Output => string.IsNullOrWhiteSpace(Value) ? null : Value;

		internal override void Fill(string value) => Value = value;
	}
}
