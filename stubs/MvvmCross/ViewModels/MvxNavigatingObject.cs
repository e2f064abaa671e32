// Stand-in for MvvmCross 3: navigation requests, each handed to the host's view dispatcher.
namespace Cirrious.MvvmCross.ViewModels
{
	public abstract class MvxNavigatingObject : MvxNotifyPropertyChanged
	{
		/// <summary>
		/// The parameters may be null, a bundle, a string dictionary, or any object whose public
		/// properties become string parameters.
		/// </summary>
		protected bool ShowViewModel<TViewModel>(object parameterValuesObject = null, IMvxBundle presentationBundle = null, MvxRequestedBy requestedBy = null) where TViewModel : IMvxViewModel
		{
			return ShowViewModel<TViewModel>(ToBundle(parameterValuesObject), presentationBundle, requestedBy);
		}

		protected bool ShowViewModel<TViewModel>(IDictionary<string, string> parameterValues, IMvxBundle presentationBundle = null, MvxRequestedBy requestedBy = null) where TViewModel : IMvxViewModel
		{
			return ShowViewModel<TViewModel>(new MvxBundle(parameterValues), presentationBundle, requestedBy);
		}

		protected bool ShowViewModel<TViewModel>(IMvxBundle parameterBundle, IMvxBundle presentationBundle = null, MvxRequestedBy requestedBy = null) where TViewModel : IMvxViewModel
		{
			// With no view dispatcher set, ViewDispatcher gives null and this line throws
			// NullReferenceException, whereas MvvmCross returns false.
			return ViewDispatcher.ShowViewModel(new MvxViewModelRequest(typeof(TViewModel), parameterBundle, presentationBundle, requestedBy));
		}

		protected bool Close(IMvxViewModel toClose)
		{
			return ChangePresentation(new MvxClosePresentationHint(toClose));
		}

		protected bool ChangePresentation(MvxPresentationHint hint)
		{
			// As in ShowViewModel, a missing dispatcher throws here, whereas MvvmCross returns
			// false.
			return ViewDispatcher.ChangePresentation(hint);
		}

		private static IMvxBundle ToBundle(object parameterValuesObject)
		{
			var bundle = parameterValuesObject as IMvxBundle;
			if (bundle != null)
			{
				return bundle;
			}

			var dictionary = parameterValuesObject as IDictionary<string, string>;
			if (dictionary != null)
			{
				return new MvxBundle(new Dictionary<string, string>(dictionary));
			}

			var data = new Dictionary<string, string>();
			if (parameterValuesObject != null)
			{
				foreach (var property in parameterValuesObject.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
				{
					data[property.Name] = property.GetValue(parameterValuesObject)?.ToString();
				}
			}

			return new MvxBundle(data);
		}
	}
}
