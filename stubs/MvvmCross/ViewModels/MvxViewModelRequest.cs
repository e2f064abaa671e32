// Stand-in for MvvmCross 3: a request to show a view model, handed to the view dispatcher.
namespace Cirrious.MvvmCross.ViewModels
{
	/// <summary>Who asked for a view model; only passed along.</summary>
	public class MvxRequestedBy
	{
	}

	public class MvxViewModelRequest
	{
		public MvxViewModelRequest(Type viewModelType, IMvxBundle parameterBundle, IMvxBundle presentationBundle, MvxRequestedBy requestedBy)
		{
			ViewModelType = viewModelType;
			ParameterBundle = parameterBundle ?? new MvxBundle();
			PresentationBundle = presentationBundle ?? new MvxBundle();
			RequestedBy = requestedBy;
		}

		public Type ViewModelType { get; private set; }

		public IMvxBundle ParameterBundle { get; private set; }

		public IMvxBundle PresentationBundle { get; private set; }

		public MvxRequestedBy RequestedBy { get; private set; }
	}
}
