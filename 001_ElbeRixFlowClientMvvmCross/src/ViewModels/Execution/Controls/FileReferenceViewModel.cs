/*
 * Represents one file in a file gallery as a sub-cell. Clicking hands the entry to the file
 * reference service to read. Deleting asks the gallery to drop it and is allowed only while IsNew
 * is true, which also chooses the green or grey colors. Position and prefix are worked out from
 * the gallery's current list on each read, so they follow insertions and removals, and the index
 * given to the constructor is not kept.
 */
using System;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Engine.Runtime.UI;
using System.IO;
using ElbeRix.Flow.Strings;
using ElbeRix.Flow.Engine.Model.UI;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls 
{
    public class FileReferenceViewModel : MvxViewModel, IExecutionCell
    {
        public readonly FileReference File;
        public readonly FileGalleryViewModel FileGalleryViewModel;
        /// <summary>
        /// A new Guid for each view model instance, so building the entry again for the same file
        /// gives a different id.
        /// </summary>
        public readonly Guid FileId;
        private readonly IFileReferenceService fileReferenceService;

        public FileReferenceViewModel(FileReference file, FileGalleryViewModel fileGalleryViewModel, bool isNew, int index)
        {
            this.IsNew = isNew;
            File = file;
            FileGalleryViewModel = fileGalleryViewModel;
            fileReferenceService = Mvx.Resolve<IFileReferenceService>();
            ItemClickCommand = new MvxCommand(() => ItemClicked(), () => true);
            DeleteItemCommand = new MvxCommand(() => RemoveFileReferenceEntry(), () => IsNew);
            FileId = Guid.NewGuid();
        }

		public bool ShouldTakeFullTabletWidth  {
			get {
				return true;
			}
		}

		public ControlViewModelBase ControlViewModel {
			get {
				return FileGalleryViewModel;
			}
		}

        public int FileIndex
        {
            get
            {
                // Found by reference in the gallery's list; after removal this is -1, which
                // formats as "-001" in the prefix.
                return FileGalleryViewModel.FileReferences.IndexOf(this);
            }
        }

        public void RemoveFileReferenceEntry()
        {
            FileGalleryViewModel.DeleteFileReference(this);
        }

        public MvxCommand ItemClickCommand { get; set; }
        public MvxCommand DeleteItemCommand { get; set; }

        public string FileName { get { return File.Name; } }

        public bool IsDocument { get { return IsThisADocument(); } }

        public bool IsNew { get; set; }

        public string LighterBackgroundColor
        {
            get { return (IsNew ? "#edfcd3" : "#f3f3f3"); }
        }

        public string BackgroundColor
        {
            get { return (IsNew ? "#e0efc8" : "#e6e6e6"); }
        }

        public string BorderColor
        {
            get { return (IsNew ? "#d4e2bd" : "#dadada"); }
        }

		public string SubControlPrefix {
			get {
				// The current position padded to three digits, e.g. prefix "C1_" and position 7 give
				// "C1_007_".
				return FileGalleryViewModel.ControlIndexPrefix + FileIndex.ToString("D3") + 
										"_";
			}
		}

        private bool IsThisADocument()
        {
            // Splits on every dot and tests only the last part. "notes" has no dot and counts as a
            // document, "scan.final.PDF" ends in pdf and is a document, and "clip.MP4" is not,
            // since video extensions share the image list.
            var split = FileName.Split('.');
            if (split.Length == 1)
                return true;
            var imageExtensions = ".jpg,.jpeg,.png,.gif,.bmp,.tif,.tiff,.mov,.mp4,.m4v";
		    // Matching is case-insensitive through ToLower.
		    return !imageExtensions.Split(',').Contains("." + split.Last().ToLower()); 
        }

        public void ItemClicked()
        {
            fileReferenceService.ReadFile(this);
        }
    }
}
