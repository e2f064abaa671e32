// Stand-in for MvvmCross 3: presentation hints handed to the host's presenter.
namespace Cirrious.MvvmCross.ViewModels
{
	/// <summary>A hint carries no data of its own; the presenter acts on its type.</summary>
	public abstract class MvxPresentationHint
	{
	}

	/// <summary>Asks the presenter to close the view of one view model (what Close sends).</summary>
	public class MvxClosePresentationHint : MvxPresentationHint
	{
		public MvxClosePresentationHint(IMvxViewModel viewModelToClose)
		{
			ViewModelToClose = viewModelToClose;
		}

		public IMvxViewModel ViewModelToClose { get; private set; }
	}
}
