// Stand-in for the maker's framework: the formatter over the given assemblies that is handed to the client runtime's context.
namespace ElbeRix.Framework.Serialization.Reflection
{
	public class ReflectionFormatter
	{
		public ReflectionFormatter(params Assembly[] assemblies)
		{
		}
	}
}
