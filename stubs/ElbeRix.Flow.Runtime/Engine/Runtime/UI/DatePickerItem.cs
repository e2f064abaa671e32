// Stand-in for the maker's workflow engine: a date field; no date is the default DateTime.
using System.Globalization;

namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class DatePickerItem : InputInteractionItem
	{
		public DateTime Value { get; set; }

		public override bool IsOutputAcceptable => Value != default(DateTime) || AllowEmpty;

		internal override string Output => Value == default(DateTime) ? null : Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

		internal override void Fill(string value) => Value = DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date.Date : default(DateTime);
	}
}
