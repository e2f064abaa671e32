// Stand-in for the maker's framework: a packing kit that writes JSON with Json.NET, naming the packed object's type.
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ElbeRix.Framework.Serialization
{
	public class JsonPackingKit : IPackingKit
	{
		public PackingContext CreatePackingContext()
		{
			return new PackingContext();
		}

		public string PackAndWrite(ICanBePacked unpacked)
		{
			return JsonConvert.SerializeObject(unpacked, typeof(ICanBePacked), Settings(null));
		}

		public T ReadAndUnpack<T>(string data)
		{
			return ReadAndUnpack<T, object>(data, null);
		}

		/// <summary>
		/// Null data (nothing was packed) gives null. The context reaches the objects'
		/// [OnDeserialized] methods as StreamingContext.Context.
		/// </summary>
		public T ReadAndUnpack<T, TContext>(string data, TContext context)
		{
			return data == null ? default(T) : JsonConvert.DeserializeObject<T>(data, Settings(context));
		}

		private static JsonSerializerSettings Settings(object context)
		{
			return new JsonSerializerSettings
			{
				TypeNameHandling = TypeNameHandling.Auto,
				Context = new StreamingContext(StreamingContextStates.All, context)
			};
		}
	}
}
