// Stand-in for the maker's workflow engine: a file an item holds, kept in the job's storage.
using Newtonsoft.Json;

namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class FileReference
	{
		public string Name { get; set; }

		/// <summary>The file's entry in the job's storage.</summary>
		[JsonProperty]
		internal string Entry { get; set; }

		[JsonIgnore]
		internal IPersistentStorage Storage { get; set; }

		public Stream Read() => Storage.ReadEntry(Entry);

		/// <summary>The whole file, as it goes with the job's result.</summary>
		internal byte[] Contents()
		{
			using (var stream = Read())
			using (var bytes = new MemoryStream())
			{
				stream.CopyTo(bytes);
				return bytes.ToArray();
			}
		}
	}
}
