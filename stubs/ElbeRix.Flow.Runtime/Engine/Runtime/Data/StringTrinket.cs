namespace ElbeRix.Flow.Engine.Runtime.Data
{
	public class StringTrinket : Trinket
	{
		public StringTrinket(string value) { }
		public StringTrinket() { }
	}
}
