// Stand-in for the maker's framework: what a back-compatible read returns.
namespace ElbeRix.Framework.Json.BackwordCompatibility
{
	public interface IBcSerializable
	{
	}
}
