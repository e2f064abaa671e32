// Stand-in for the maker's framework: marks a constructor that only deserializers should call.
namespace ElbeRix.Coding
{
	[AttributeUsage(AttributeTargets.Constructor)]
	public class ForDeserializationOnlyAttribute : Attribute
	{
	}
}
