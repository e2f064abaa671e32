// Stand-in for the maker's framework: reads and writes objects as JSON with Json.NET.
using Newtonsoft.Json;

namespace ElbeRix.Framework.Json
{
	public class JsonDotNetSerializer
	{
		private readonly JsonSerializer serializer = JsonSerializer.CreateDefault();

		public T Deserialize<T>(TextReader reader)
		{
			using (var json = new JsonTextReader(reader) { CloseInput = false })
				return serializer.Deserialize<T>(json);
		}

		/// <summary>
		/// The stream stays open; its owner closes it.
		/// </summary>
		public T Deserialize<T>(Stream s)
		{
			using (var reader = new StreamReader(s, Encoding.UTF8, true, 1024, leaveOpen: true))
				return Deserialize<T>(reader);
		}

		public void Serialize<T>(T value, TextWriter writer)
		{
			serializer.Serialize(writer, value, typeof(T));
			writer.Flush();
		}

		public void Serialize<T>(T value, Stream s)
		{
			using (var writer = new StreamWriter(s, new UTF8Encoding(false), 1024, leaveOpen: true))
				Serialize(value, writer);
		}
	}
}
