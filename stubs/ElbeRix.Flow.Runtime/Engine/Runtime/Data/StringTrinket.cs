// Stand-in for the maker's workflow engine: a text value.
namespace ElbeRix.Flow.Engine.Runtime.Data
{
	public class StringTrinket : Trinket
	{
		public StringTrinket(string value)
		{
			Value = value;
		}

		public string Value { get; }

		public override string ToString() => Value;
	}
}
