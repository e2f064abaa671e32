namespace ElbeRix.Flow.Engine.Runtime
{
	public class SouvenirBlurbUnnamed
	{
		public string Key { get; set; }
		public string Value { get; set; }
	}
}
