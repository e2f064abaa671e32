// Stand-in for the maker's workflow engine: a date and time value, written invariant (2024-05-03T00:00:00).
using System.Globalization;

namespace ElbeRix.Flow.Engine.Runtime.Data
{
	public class DateTimeTrinket : Trinket
	{
		public DateTimeTrinket(DateTime value)
		{
			Value = value;
		}

		public DateTime Value { get; }

		public override string ToString() => Value.ToString("s", CultureInfo.InvariantCulture);
	}
}
