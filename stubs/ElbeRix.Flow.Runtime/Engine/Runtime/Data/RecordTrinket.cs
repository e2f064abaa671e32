// Stand-in for the maker's workflow engine: named values together, such as a finished job's result.
namespace ElbeRix.Flow.Engine.Runtime.Data
{
	public class RecordTrinket : Trinket, ITrinketSpace
	{
		internal RecordTrinket(IDictionary<string, Trinket> fields)
		{
			Fields = new Dictionary<string, Trinket>(fields);
		}

		internal Dictionary<string, Trinket> Fields { get; }

		public IEnumerable<string> Names => Fields.Keys;

		public Trinket this[string name] => Fields.TryGetValue(name, out var value) ? value : null;

		public override string ToString() => string.Join(", ", Fields.Select(f => f.Key + ": " + f.Value));
	}
}
