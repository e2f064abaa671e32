// Stand-in for the maker's workflow engine: writes values as JSON (text, a date, or an object of named values).
using Newtonsoft.Json;

namespace ElbeRix.Flow.Engine
{
	public class JsonTrinketEngineConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType) => typeof(Trinket).IsAssignableFrom(objectType);

		public override bool CanRead => false;

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			if (value is RecordTrinket record)
				Write(writer, record, serializer);
			else if (value is DateTimeTrinket date)
				writer.WriteValue(date.Value);
			else
				writer.WriteValue(value.ToString());
		}

		/// <summary>The names and values of the space as one JSON object.</summary>
		internal static void Write(JsonWriter writer, ITrinketSpace space, JsonSerializer serializer)
		{
			writer.WriteStartObject();
			foreach (var name in space.Names)
			{
				writer.WritePropertyName(name);
				serializer.Serialize(writer, space[name]);
			}
			writer.WriteEndObject();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) => throw new NotSupportedException();
	}
}
