// Stand-in for MvvmCross 3's File plugin: a file store over the real file system, below a root folder the host gives.
namespace Cirrious.MvvmCross.Plugins.File
{
	/// <summary>
	/// Unlike MvvmCross 3's IMvxFileStore, this interface has no TryReadTextFile or
	/// TryReadBinaryFile, and no WriteFile overloads taking a string or bytes.
	/// </summary>
	public interface IMvxFileStore
	{
		bool Exists(string path);

		bool FolderExists(string folderPath);

		void EnsureFolderExists(string folderPath);

		IEnumerable<string> GetFilesIn(string folderPath);

		IEnumerable<string> GetFoldersIn(string folderPath);

		void DeleteFile(string path);

		void DeleteFolder(string folderPath, bool recursive);

		Stream OpenRead(string path);

		Stream OpenWrite(string path);

		void WriteFile(string path, Action<Stream> writeMethod);

		bool TryMove(string from, string to, bool deleteExistingTo);

		string PathCombine(string items0, string items1);

		string NativePath(string path);
	}

	/// <summary>Paths are relative to the root folder.</summary>
	public class MvxFileStore : IMvxFileStore
	{
		private readonly string rootFolder;

		public MvxFileStore(string rootFolder)
		{
			this.rootFolder = System.IO.Path.GetFullPath(rootFolder);
			Directory.CreateDirectory(this.rootFolder);
		}

		public bool Exists(string path)
		{
			return System.IO.File.Exists(NativePath(path));
		}

		public bool FolderExists(string folderPath)
		{
			return Directory.Exists(NativePath(folderPath));
		}

		public void EnsureFolderExists(string folderPath)
		{
			Directory.CreateDirectory(NativePath(folderPath));
		}

		public IEnumerable<string> GetFilesIn(string folderPath)
		{
			return Directory.GetFiles(NativePath(folderPath)).Select(f => PathCombine(folderPath, System.IO.Path.GetFileName(f)));
		}

		public IEnumerable<string> GetFoldersIn(string folderPath)
		{
			return Directory.GetDirectories(NativePath(folderPath)).Select(f => PathCombine(folderPath, System.IO.Path.GetFileName(f)));
		}

		public void DeleteFile(string path)
		{
			System.IO.File.Delete(NativePath(path));
		}

		public void DeleteFolder(string folderPath, bool recursive)
		{
			Directory.Delete(NativePath(folderPath), recursive);
		}

		/// <summary>A missing file gives null.</summary>
		public Stream OpenRead(string path)
		{
			return Exists(path) ? System.IO.File.OpenRead(NativePath(path)) : null;
		}

		/// <summary>Creates the file, or empties one that exists.</summary>
		public Stream OpenWrite(string path)
		{
			return new FileStream(NativePath(path), FileMode.Create, FileAccess.Write);
		}

		public void WriteFile(string path, Action<Stream> writeMethod)
		{
			using (var stream = OpenWrite(path))
			{
				writeMethod(stream);
			}
		}

		/// <summary>False when the source is missing, or the target exists and may not be replaced.</summary>
		public bool TryMove(string from, string to, bool deleteExistingTo)
		{
			if (!Exists(from) || (Exists(to) && !deleteExistingTo))
			{
				return false;
			}

			System.IO.File.Move(NativePath(from), NativePath(to), true);
			return true;
		}

		public string PathCombine(string items0, string items1)
		{
			return System.IO.Path.Combine(items0, items1);
		}

		public string NativePath(string path)
		{
			return System.IO.Path.Combine(rootFolder, path);
		}
	}
}
