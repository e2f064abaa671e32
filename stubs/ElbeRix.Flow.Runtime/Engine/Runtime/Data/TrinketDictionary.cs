namespace ElbeRix.Flow.Engine.Runtime.Data
{
	public class TrinketDictionary : ITrinketSpace
	{
		public TrinketDictionary(Dictionary<string, Trinket> trinkets) { }
		public TrinketDictionary() { }
		public IEnumerable<string> Names { get; set; }
	}
}
