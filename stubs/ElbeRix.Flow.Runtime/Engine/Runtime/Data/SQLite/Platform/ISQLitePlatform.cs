namespace ElbeRix.Flow.Engine.Runtime.Data.SQLite.Platform
{
	public interface ISQLitePlatform
	{
	}
}
