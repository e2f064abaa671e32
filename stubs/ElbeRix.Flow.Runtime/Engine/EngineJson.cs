// Stand-in for the maker's workflow engine: how definitions and job states are read and written.
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ElbeRix.Flow.Engine
{
	/// <summary>
	/// Definitions and states are plain JSON. Items, sub-tasks and grid columns carry a "Kind"
	/// that names their class ("TextInput" is a TextInputItem); a kind without a class of its own
	/// is the base class.
	/// </summary>
	static class EngineJson
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			Converters = { new KindConverter() },
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			NullValueHandling = NullValueHandling.Ignore,
		};

		internal static T Read<T>(string json) => JsonConvert.DeserializeObject<T>(json, Settings);

		internal static T Read<T>(JToken json) => json.ToObject<T>(JsonSerializer.Create(Settings));

		internal static string Write(object value) => JsonConvert.SerializeObject(value, Settings);

		/// <summary>A fixed identity made from names, so that the same definition part always has the same identity.</summary>
		internal static Guid Identity(params object[] parts) => new Guid(MD5.HashData(Encoding.UTF8.GetBytes(string.Join("/", parts))));

		class KindConverter : JsonConverter
		{
			static readonly Dictionary<Type, string> suffixes = new Dictionary<Type, string>
			{
				[typeof(InteractionItem)] = "Item",
				[typeof(SubTask)] = "SubTask",
				[typeof(GridColumn)] = "Column",
			};

			public override bool CanConvert(Type objectType) => suffixes.ContainsKey(objectType);

			public override bool CanWrite => false;

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				if (reader.TokenType == JsonToken.Null)
					return null;
				var json = JObject.Load(reader);
				var type = objectType.Assembly.GetType(objectType.Namespace + "." + (string)json["Kind"] + suffixes[objectType]) ?? objectType;
				var value = Activator.CreateInstance(type);
				serializer.Populate(json.CreateReader(), value);
				return value;
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
		}
	}
}
