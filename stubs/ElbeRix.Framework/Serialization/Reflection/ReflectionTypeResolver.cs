// Stand-in for the maker's framework: the type resolver handed to the client runtime's context.
namespace ElbeRix.Framework.Serialization.Reflection
{
	public class ReflectionTypeResolver
	{
		public static ReflectionTypeResolver Instance { get; } = new ReflectionTypeResolver();
	}
}
