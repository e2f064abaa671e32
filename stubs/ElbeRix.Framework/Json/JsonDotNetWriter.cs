// Stand-in for the maker's framework: the JSON writer handed to the client runtime's context.
namespace ElbeRix.Framework.Json
{
	public class JsonDotNetWriter
	{
	}
}
