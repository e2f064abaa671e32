/*
 * Caches server icons as files in a root folder, one file per icon name and pixel size. Every
 * method builds the file name the same way, from the name and IconSize times the scale truncated
 * to an int. This keeps Exists, GetNativeIconPath and FetchIcon in agreement about which file
 * holds an icon at a given scale. FetchIcon downloads the icon from a remote channel into that
 * file.
 */
using System;
using System.Collections.Generic;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.CrossCore;
using ElbeRix.Framework;

namespace ElbeRix.Flow.Client.MvvmCross.Storage
{
    public class IconStorage : IIconStorage
    {
        #region Fields        
        private IMvxFileStore fileStore;
        #endregion

        #region Constructors
        public IconStorage(string root, int baseIconSize)
        {
            if (string.IsNullOrEmpty(root))
                throw new ArgumentNullOrEmptyException("root");

            this.fileStore = Mvx.Resolve<IMvxFileStore>();
            this.fileStore.EnsureFolderExists(root);
            this.root = root;

            this.IconSize = baseIconSize;
        }
        #endregion

        #region Properties        
        #endregion

        #region Methods
        public string GetNativeIconPath(string iconName, float scale)
        {
            // Example: IconSize 32 and scale 1.5 give 48 and the name "home-48"; scale 1.3 gives
            // 41.6, truncated to 41.
            var path = fileStore.PathCombine(this.root, GetIconName(iconName, (int)(this.IconSize * scale)));
            return fileStore.NativePath(path);
        }

        public bool Exists(string iconName, float scale)
        {
            var path = fileStore.PathCombine(this.root, GetIconName(iconName, (int)(this.IconSize * scale)));
            return fileStore.Exists(path);
        }

        public void FetchIcon(string iconName, ElbeRix.Framework.Communication.IRemoteChannel remoteChannel, float scale)
        {
            var path = fileStore.PathCombine(this.root, GetIconName(iconName, (int)(this.IconSize * scale)));
            try
            {
                // The server is asked for the same sized name as the local file, so the downloaded
                // bytes are stored under the name they were requested by.
                var arguments = new Dictionary<string, string>() { { "ICON_NAME", GetIconName(iconName, (int)(this.IconSize * scale)) } };

                // Any failure is swallowed, so callers learn of success only by calling Exists
                // afterwards.
                using (var inputStream = remoteChannel.Get("GetIcon", arguments))
                {
                    fileStore.WriteFile(path, (outputStream) =>
                    {
                        inputStream.ResponseBody.CopyTo(outputStream);
                    });
                }
            }
            catch 
            { 
                // A fetch that failed part way leaves no partial file that would count as the icon.
                if (fileStore.Exists(path))
                    fileStore.DeleteFile(path);
            }
        }

        public string GetIconName(string iconName, int size)
        {
            // Name and size are joined by a hyphen, so each scale that truncates to a different
            // size gets its own file.
            return string.Format("{0}-{1}", iconName, size);
        }
        #endregion

        #region Events
        #endregion

        #region Private
        #endregion

        /// <summary>
        /// Base size in pixels that every scale multiplies; changing it points all later lookups at
        /// different files.
        /// </summary>
        public int IconSize
        {
            get;
            set;
        }

        private string root;
    }
}
