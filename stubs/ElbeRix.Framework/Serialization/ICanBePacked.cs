// Stand-in for the maker's framework: marks an object that a packing kit may pack.
namespace ElbeRix.Framework.Serialization
{
	public interface ICanBePacked
	{
	}
}
