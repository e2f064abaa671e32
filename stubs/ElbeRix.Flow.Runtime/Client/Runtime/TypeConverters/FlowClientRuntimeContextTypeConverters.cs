// Stand-in for the maker's client runtime: its type converters; the stand-in, talking plain JSON, has none.
namespace ElbeRix.Flow.Client.Runtime.TypeConverters
{
	public static class FlowClientRuntimeContextTypeConverters
	{
		public static object DefaultResolver => null;
	}
}
