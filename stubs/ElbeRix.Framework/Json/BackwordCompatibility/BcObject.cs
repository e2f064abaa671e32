// Stand-in for the maker's framework: an object whose JSON, written by an older Version of its type, is still read.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ElbeRix.Framework.Json.BackwordCompatibility
{
	/// <summary>
	/// Every Json.NET read of a derived type goes through BcConverter: JSON whose "Version" is a
	/// number at least the type's own Version is read as it is; any other JSON (no number there,
	/// as in version 1 records, whose "Version" is a product version string) is handed to the
	/// type's GetFromPreviousVersion, and what that returns is the result.
	/// </summary>
	[Obsolete("Back-compatible objects are kept to read JSON stored by older versions.")]
	[JsonConverter(typeof(BcConverter))]
	public class BcObject : IBcSerializable
	{
		public int Version { get; set; }

		public virtual IBcSerializable GetFromPreviousVersion(BcJObject jObject)
		{
			throw new NotSupportedException($"{GetType().Name} cannot read JSON of a version before {Version}.");
		}
	}

	internal class BcConverter : JsonConverter
	{
		public override bool CanWrite => false;

		public override bool CanConvert(Type objectType)
		{
			return typeof(BcObject).IsAssignableFrom(objectType);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return null;
			var json = JObject.Load(reader);
			var current = (BcObject)Activator.CreateInstance(objectType);
			var version = json["Version"];
			if (version?.Type == JTokenType.Integer && (int)version >= current.Version)
			{
				serializer.Populate(json.CreateReader(), current);
				return current;
			}
			return current.GetFromPreviousVersion(new BcJObject(json));
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}
	}
}
