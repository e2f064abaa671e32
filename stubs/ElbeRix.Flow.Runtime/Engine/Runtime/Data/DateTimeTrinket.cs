namespace ElbeRix.Flow.Engine.Runtime.Data
{
	public class DateTimeTrinket : Trinket
	{
		public DateTimeTrinket(DateTime selectedDate) { }
		public DateTimeTrinket() { }
	}
}
