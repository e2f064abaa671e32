// Stand-in for the maker's framework: writes a set of named values as one JSON object.
using Newtonsoft.Json;

namespace ElbeRix.Framework.Json
{
	public class JsonTrinketSerializer
	{
		readonly JsonSerializer serializer = new JsonSerializer();

		public JsonTrinketSerializer(JsonTrinketEngineConverter converter)
		{
			serializer.Converters.Add(converter);
		}

		public void Serialize(ITrinketSpace space, TextWriter writer)
		{
			using (var json = new JsonTextWriter(writer) { CloseOutput = false })
				JsonTrinketEngineConverter.Write(json, space, serializer);
		}
	}
}
