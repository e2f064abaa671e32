// Stand-in for the maker's workflow engine: puts the files that items take into the job's storage.
namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class FilingAssistant
	{
		readonly IPersistentStorage storage;

		internal FilingAssistant(IPersistentStorage storage)
		{
			this.storage = storage;
		}

		public FileReference CreateFile(string name, Action<Stream> write)
		{
			var file = new FileReference { Name = name, Entry = Guid.NewGuid().ToString(), Storage = storage };
			storage.WriteEntry(file.Entry, write);
			return file;
		}

		/// <summary>Deletes the file the user picked, once it is copied into the job.</summary>
		public void DeleteOriginalFile(string path)
		{
			if (File.Exists(path))
				File.Delete(path);
		}

		/// <summary>Whether the file was added in this job (and so lies in its storage).</summary>
		internal bool Holds(FileReference file) => file.Entry != null && storage.ContainsEntry(file.Entry);

		/// <summary>Lets a file read back from the job's state read its contents.</summary>
		internal void Attach(FileReference file)
		{
			if (file != null)
				file.Storage = storage;
		}
	}
}
