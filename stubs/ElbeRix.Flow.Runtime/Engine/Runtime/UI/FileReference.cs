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
	}
}
