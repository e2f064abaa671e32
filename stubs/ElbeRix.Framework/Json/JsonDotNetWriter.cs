namespace ElbeRix.Framework.Json
{
	public class JsonDotNetWriter
	{
	}
}
