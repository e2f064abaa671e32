// Stand-in for the maker's workflow engine: what a link opens.
namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public enum LinkType
	{
		Web,
	}
}
