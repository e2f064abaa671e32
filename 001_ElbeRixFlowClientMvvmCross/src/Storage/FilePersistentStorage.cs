/*
 * Implements persistent storage on the MvvmCross file plugin. Each entry is a file and each
 * subsector is a child folder under a root folder. Every id passes through GetPath, which joins it
 * to the root, so ids are names relative to this storage. Subsectors are themselves
 * FilePersistentStorage instances on the child folder; they are created on first request and
 * cached by id until DeleteSubsector drops them. Entries are written through a caller-supplied
 * stream callback and read back as open streams.
 */
using ElbeRix.Framework;
using ElbeRix.Framework.Storage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.CrossCore;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;

namespace ElbeRix.Flow.Client.MvvmCross.Storage
{
    public class FilePersistentStorage : IPersistentStorage
    {
        #region Fields
        private readonly string root;
        private readonly IMvxFileStore fileStore;
        private readonly IFileProcessingService fileProcessingService;
        /// <summary>
        /// Holds one storage object per subsector id so repeated Subsector calls return the same
        /// instance.
        /// </summary>
        private readonly Dictionary<string, FilePersistentStorage> subsectorCache = new Dictionary<string, FilePersistentStorage>();
        #endregion

        #region Constructors
        public FilePersistentStorage(string root)
        {
            if (string.IsNullOrEmpty(root))
                throw new ArgumentNullOrEmptyException("root");

            this.fileStore = Mvx.Resolve<IMvxFileStore>();
            this.fileStore.EnsureFolderExists(root);

            this.fileProcessingService = Mvx.Resolve<IFileProcessingService>();
            // EnsureFolderExists has already run, so this throws only if the folder could not be
            // created.
            if (!this.fileStore.FolderExists(root))
                throw new ProgrammerSanityException("Wtf");

            this.root = root;
        }
        #endregion

        #region IPersistentStorage Members
        public IEnumerable<string> Entries
        {
            get
            {
                // Yields bare file names, not paths, so the results can be passed straight back as
                // ids.
                return this.fileStore.GetFilesIn(this.root).Select(GetFileName);
            }
        }

        public IEnumerable<string> SubsectorsIds
        {
            get
            {
                return this.fileStore.GetFoldersIn(this.root).Select(GetFileName);
            }
        }

        public bool CanGetDiskPaths { get { return true; } }

        public bool ContainsEntry(string id)
        {
            return this.fileStore.Exists(GetPath(id));
        }

        public void DeleteAll()
        {
            if (this.fileStore.FolderExists(this.root))
                this.fileStore.DeleteFolder(this.root, true);
            // The root is recreated empty so the storage stays usable after clearing.
            this.fileStore.EnsureFolderExists(this.root);
        }

        public void DeleteEntry(string id)
        {
            var path = GetPath(id);
            if (this.fileStore.Exists(path))
                this.fileStore.DeleteFile(path);
        }

        /// <summary>
        /// Takes a full path rather than an id and goes through the file processing service, so it
        /// is not limited to this storage's root.
        /// </summary>
        public void DeleteEntryFile(string path)
        {
            if (this.fileProcessingService.FileExists(path))
                this.fileProcessingService.DeleteFileFromPath(path);
        }

        public void DeleteSubsector(string id)
        {
            var path = GetPath(id);
            if (this.fileStore.FolderExists(path))
                this.fileStore.DeleteFolder(path, true);

            if (this.subsectorCache.ContainsKey(id))
                this.subsectorCache.Remove(id);
        }

        public Stream ReadEntry(string id)
        {
            return this.fileStore.OpenRead(GetPath(id));
        }

        public void RenameEntry(string id, string newId)
        {
            // Moves the file and overwrites any entry already named newId.
            this.fileStore.TryMove(GetPath(id), GetPath(newId), true);
        }

        public IPersistentStorage Subsector(string id)
        {
            // The first request creates the child storage, whose constructor creates the folder;
            // later requests reuse the cached object.
            if (!this.subsectorCache.ContainsKey(id))
                return (this.subsectorCache[id] = new FilePersistentStorage(GetPath(id)));
            return this.subsectorCache[id];
        }

        public void WriteEntry(string id, Action<Stream> writer)
        {
            var path = GetPath(id);
            // Deleting first means the writer always starts on a new file.
            if (this.fileStore.Exists(path))
                this.fileStore.DeleteFile(path);

            using (var stream = fileStore.OpenWrite(path))
            {
                // The stream is disposed when writer returns or throws, so the writer must not
                // keep it.
                writer(stream);
            }
        }
        #endregion

        #region Private Methods
        private string GetPath(string id)
        {
            return this.fileStore.PathCombine(this.root, id);
        }

        private string GetFileName(string path)
        {
            return System.IO.Path.GetFileName(path);
        }
        #endregion

        #region Public Methods
        public string GetDiskPath(string id, bool createDirectory)
        {
            // Converts the plugin-relative path of the entry into a platform file system path.
            return fileStore.NativePath(GetPath(id));
        }
        #endregion
    }

}
