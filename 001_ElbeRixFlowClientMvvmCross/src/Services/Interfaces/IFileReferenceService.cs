/*
 * Reading and deleting act on one FileReferenceViewModel. Adding, taking a picture and choosing
 * files act on a FileGalleryViewModel, and the last two also receive Translations.
 */
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;
using ElbeRix.Flow.Strings;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
	public interface IFileReferenceService
	{
	    void ReadFile(FileReferenceViewModel fileReference);

		void DeleteFile(FileReferenceViewModel fileReference);

		void AddFile(FileGalleryViewModel viewModel);

		void TakePicture(FileGalleryViewModel viewModel,Translations translations);

		void ChooseFiles(FileGalleryViewModel viewModel, Translations translations);
	}
}
