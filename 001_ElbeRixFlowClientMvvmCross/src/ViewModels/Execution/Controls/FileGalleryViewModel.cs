/*
 * Backs a file gallery input control by keeping a list of file reference view models in step with
 * the model's list of FileReference values and laying them out as sub-cells. The list starts from
 * the model's current value, and each entry is marked new if the model reports it as added. Adding
 * goes through the file reference service, which hands a stream back to
 * CreateFileReferenceCallback. That callback creates the file through the model's filing assistant
 * and adds it unless a file of the same name is already listed. Each add or delete writes the
 * whole list back to the model and publishes a sub-cell change, and helpers map image size modes
 * to translated names and stored sizes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Engine;
using ElbeRix.Flow.Strings;
using ElbeRix.Flow.Engine.Model.UI;
namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls 
{
    public class FileGalleryViewModel : InputControlViewModelBase<List<FileReference>>
    {
        /// <summary>
        /// Held in the order of Model.Value; after each add or delete ModelValue is rebuilt from it
        /// in that order.
        /// </summary>
        private ResettableCollection<FileReferenceViewModel> fileReferences;
        /// <summary>
        /// Backs SelectedIntMode; it is cast to ImageSizeMode on read and starts at 0.
        /// </summary>
        private int selectedIntMode;
        public readonly IFileReferenceService FileReferencService;

        public FileGalleryItem Model
        {
            get { return (FileGalleryItem)base.Model; }
        }

        public FileGalleryViewModel(FileGalleryItem model, StepViewModelBase container) 
            : base(model, container)
        {
            FileReferencService = Mvx.Resolve<IFileReferenceService>();

            AddFileCommand = new MvxCommand(() => AddFile(), () => CanAddFile());

            // Each file's position in the model's list becomes its index, and model.IsAdded
            // decides whether it counts as new.
            fileReferences = new ResettableCollection<FileReferenceViewModel>(model.Value.Select((file, index) => new FileReferenceViewModel(file, this, model.IsAdded(file), index)));
        }




        /// <summary>
        /// False when adding is off. When only one file may be added, it is also false once any
        /// listed file is new; files present from the start have IsNew false and don't count.
        /// </summary>
        private bool CanAddFile()
        {
            if (Model.AllowAdd)
            {
                if (!Model.AllowAddMany)
                {
                    if (FileReferences.Any(file => file.IsNew))
                    {
                        return false;
                    }
                }

                return true;
            }
            else
                return false;
        }

        private void AddFile()
        {
            FileReferencService.AddFile(this);
        }

        public void CreateFileReferenceCallback(Stream sourceStream, string fileName)
        {
            // Rewinds so the copy starts at the beginning; a stream that can't seek is copied from
            // its current position.
            if (sourceStream.CanSeek)
                sourceStream.Position = 0;

            // The list's length before the add becomes the new entry's index, e.g. 2 when two
            // files are listed.
            var count = fileReferences.Count;

            // sourceStream.CopyTo is handed over as the delegate that writes the content, and the
            // new entry is marked new so it can be deleted.
            var newFileReference = new FileReferenceViewModel(Model.FilingAssistant.CreateFile(fileName, sourceStream.CopyTo), this, true, count);
            AddFileReference(newFileReference);
        }





        public void AddFileReference(FileReferenceViewModel fileReference)
        {
                // Duplicates are found by exact file name equality. A null list also falls through
                // to the message branch.
                if (FileReferences != null && FileReferences.Where(x => x.FileName == fileReference.FileName).FirstOrDefault() == null)
                {
                    FileReferences.Add(fileReference);
                    // The model gets a fresh list of files in display order; the ModelValue setter
                    // also raises IsAcceptable.
                    ModelValue = FileReferences.Select(file => file.File).ToList();
                    RaisePropertyChanged(() => FileReferences);
                    Refresh();
                }
                else
                {
                    var messenger = Mvx.Resolve<IMvxMessenger>();
                    messenger.Publish(new FIleAlreadyExistsInListMessage("File already exists in a list."));
                }
        }

        public void DeleteFileReference(FileReferenceViewModel fileReference)
        {
            // Deleting follows the same write-back, IsAcceptable and refresh steps as adding, with
            // no duplicate check.
            FileReferences.Remove(fileReference);
            ModelValue = FileReferences.Select(file => file.File).ToList();
            RaisePropertyChanged(() => FileReferences);
            Refresh();
        }

        /// <summary>
        /// Publishes a sub-cell change for this control so that listeners read the cell count and
        /// cells again.
        /// </summary>
        public void Refresh()
        {
            var messenger = Mvx.Resolve<IMvxMessenger>();
            messenger.Publish(new ControlSubcellChangedMessage(this));
        }



		/// <summary>
		/// The header, one cell per file and, when adding is possible, the add cell: three files
		/// give 5 with adding allowed and 4 without.
		/// </summary>
		public override int ControlSubCellCount {
			get {
				return CanAddFile() ? FileReferences.Count + 2 : FileReferences.Count + 1;
			}
		}

		/// <summary>
		/// Position 0 is the header, position Count+1 is the add command, and positions 1 to Count
		/// map to file pos-1; with three files, position 4 is the command.
		/// </summary>
		public override IExecutionCell GetControlSubCellViewModel(int pos)
		{
			if (pos == 0) {
				return new FileReferenceHeaderViewModel(Prompt, this);
			}
            else if (pos == FileReferences.Count + 1)
            {
                return new FileReferenceCommandViewModel(AddFileCommand, this);
            }
			else {
				return FileReferences[pos - 1];
			}
		}

        public bool AllowAdd
        {
            get { return Model.AllowAdd; }
        }

        public bool AllowAddMany
        {
            get { return Model.AllowAddMany; }
        }

        public string Prompt
        {
            get { return Model.Prompt; }
        }

        /// <summary>
        /// Gets the upload image size.
        /// </summary>
        /// <value>The image resolution.</value>
        public ImageSizeMode UploadImageSize
        {
            get { return Model.UploadImageSize; }
        }

        /// <summary>
        /// Gets the selected user defined image size.
        /// </summary>
        /// <value>The selected user defined image size.</value>
        public ImageSizeMode SelectedUserDefinedImageSize
        {
            // Plain cast of the stored int, with no range check.
            get { return (ImageSizeMode)selectedIntMode; }
        }

        public int SelectedIntMode
        {
            get { return selectedIntMode; }
            set
            {
                // Raises the change only when the value actually differs.
                if (selectedIntMode != value)
                {
                    selectedIntMode = value;
                    RaisePropertyChanged(() => SelectedIntMode);
                }
            }
        }

		public ResettableCollection<FileReferenceViewModel> FileReferences
        {
            get { return fileReferences; }
            set
            {
                fileReferences = value;
                RaisePropertyChanged(() => FileReferences);
            }
        }

        /// <summary>
        /// Reads and writes the model's list directly; writing also notifies IsAcceptable so that
        /// validity is checked again.
        /// </summary>
        protected override List<FileReference> ModelValue
        {
            get { return Model.Value;}
            set
            {
                Model.Value = value;
                RaisePropertyChanged(() => IsAcceptable);
            }
        }

        public Dictionary<int, string> ImageSizeModesDict
        {
            get { return GetFriendlyNameValueForImageSizeModes(); }
        }

        public IMvxCommand AddFileCommand { get; private set; }

        /// <summary>
        /// The ?. reads give null text when translations are missing, and formatting with "{0}"
        /// turns null into an empty string, as it does for any mode not listed.
        /// </summary>
        public string GetUploadImageSizeInfoText()
        {
            var text = string.Empty;
            var translations = App.Instance.State.RuntimeSession.FlowSession.Translations;
            switch (UploadImageSize)
            {
                case ImageSizeMode.Small:
                    text = translations?.SizeSmall;
                    break;
                case ImageSizeMode.Medium:
                    text = translations?.SizeMedium;
                    break;
                case ImageSizeMode.Large:
                    text = translations?.SizeLarge;
                    break;
                case ImageSizeMode.Actual_size:
                    text = translations?.SizeActualSize;
                    break;
                case ImageSizeMode.User_defined:
                    text = translations?.UserDefinedSize;
                    break;
                default:
                    text = string.Empty;
                    break;
            }

            return string.Format("{0}", text);
        }

        /// <summary>
        /// Reads translations from State.Session rather than the runtime session and holds four
        /// entries; User_defined has none.
        /// </summary>
        public Dictionary<int, string> GetFriendlyNameValueForImageSizeModes()
        {
            var translations = App.Instance.State.Session.Translations;
            var friendlyNames = new Dictionary<int, string>();

            friendlyNames.Add((int)ImageSizeMode.Small, translations.SizeSmall);
            friendlyNames.Add((int)ImageSizeMode.Medium, translations.SizeMedium);
            friendlyNames.Add((int)ImageSizeMode.Large, translations.SizeLarge);
            friendlyNames.Add((int)ImageSizeMode.Actual_size, translations.SizeActualSize);

            return friendlyNames;
        }

        public void DeleteFile(string path)
        {
            Model.FilingAssistant.DeleteOriginalFile(path);
        }

        /// <summary>
        /// User_defined and Actual_size get a 0 by 0 size carrying their mode. Other modes get the
        /// first ImageSizesForModes entry with that mode, or null when none matches or the table is
        /// null.
        /// </summary>
        public ImageSize GetImageSizeForMode(ImageSizeMode size)
        {
            if (size == ImageSizeMode.User_defined || size == ImageSizeMode.Actual_size)
                return new ImageSize(0, 0, size);
            else
            {
                var imageSizes = ImageSizesForModes.ImageSizes;
                if (imageSizes == null) return null;

                var sizesForMode = imageSizes.Where(mode => mode.Mode == size);
                if (sizesForMode == null) return null;

                return sizesForMode.FirstOrDefault();
            }
        }

        /// <summary>
        /// Pairs a deferred stream source with the name of the picked file.
        /// </summary>
        public class PickFileEventArgs : EventArgs
        {
            public Func<Stream> StreamFunc { get; set; }
            public string FileName { get; set; }
        }
    }
}
