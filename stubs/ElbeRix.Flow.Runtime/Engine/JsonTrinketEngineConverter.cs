namespace ElbeRix.Flow.Engine
{
	public class JsonTrinketEngineConverter
	{
	}
}
