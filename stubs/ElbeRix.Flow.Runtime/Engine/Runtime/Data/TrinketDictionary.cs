// Stand-in for the maker's workflow engine: values by name, given to a job or an external app.
namespace ElbeRix.Flow.Engine.Runtime.Data
{
	public class TrinketDictionary : ITrinketSpace
	{
		readonly Dictionary<string, Trinket> trinkets;

		public TrinketDictionary(Dictionary<string, Trinket> trinkets)
		{
			this.trinkets = trinkets;
		}

		public IEnumerable<string> Names => trinkets.Keys;

		public Trinket this[string name] => trinkets.TryGetValue(name, out var value) ? value : null;
	}
}
