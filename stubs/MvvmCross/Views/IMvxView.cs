// Stand-in for MvvmCross 3: the view side that the host supplies.
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Views
{
	public interface IMvxView
	{
		IMvxViewModel ViewModel { get; }
	}

	/// <summary>Takes navigation requests from view models; the host's presenter carries them out.</summary>
	public interface IMvxViewDispatcher : IMvxMainThreadDispatcher
	{
		bool ShowViewModel(MvxViewModelRequest request);

		bool ChangePresentation(MvxPresentationHint hint);
	}
}
