// Stand-in for the maker's workflow engine: the platform's SQLite access that the app may hand in; the stand-in keeps no database.
namespace ElbeRix.Flow.Engine.Runtime.Data.SQLite.Platform
{
	public interface ISQLitePlatform
	{
	}
}
