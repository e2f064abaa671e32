// Stand-in for the maker's workflow engine: a set of named values.
namespace ElbeRix.Flow.Engine.Runtime.Data
{
	public interface ITrinketSpace
	{
		IEnumerable<string> Names { get; }

		/// <summary>The value of the name, or null.</summary>
		Trinket this[string name] { get; }
	}
}
