// Stand-in for the maker's framework: a store of named entries and sub-stores, implemented by the client (FilePersistentStorage).
namespace ElbeRix.Framework.Storage
{
	public interface IPersistentStorage
	{
		IEnumerable<string> Entries { get; }
		IEnumerable<string> SubsectorsIds { get; }
		bool CanGetDiskPaths { get; }
		bool ContainsEntry(string id);
		void DeleteAll();
		void DeleteEntry(string id);
		void DeleteEntryFile(string path);
		void DeleteSubsector(string id);
		Stream ReadEntry(string id);
		void RenameEntry(string id, string newId);
		IPersistentStorage Subsector(string id);
		void WriteEntry(string id, Action<Stream> writer);
		string GetDiskPath(string id, bool createDirectory);
	}
}
