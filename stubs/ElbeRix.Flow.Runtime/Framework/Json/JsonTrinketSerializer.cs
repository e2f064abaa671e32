namespace ElbeRix.Framework.Json
{
	public class JsonTrinketSerializer
	{
		public JsonTrinketSerializer(JsonTrinketEngineConverter jsonTrinketEngineConverter) { }
		public void Serialize(ITrinketSpace externalAppInputTrinketSpace, StringWriter writer) { throw new NotImplementedException(); }
		public JsonTrinketSerializer() { }
	}
}
