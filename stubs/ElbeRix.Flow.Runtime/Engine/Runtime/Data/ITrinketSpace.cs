namespace ElbeRix.Flow.Engine.Runtime.Data
{
	public interface ITrinketSpace
	{
		IEnumerable<string> Names { get; }
	}
}
