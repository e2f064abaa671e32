// Stand-in for MvvmCross 3: the base classes that dispatch to the UI thread and raise property changes.
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.ViewModels
{
	public abstract class MvxMainThreadDispatchingObject
	{
		/// <summary>The host's dispatcher is also its view dispatcher.</summary>
		protected IMvxViewDispatcher ViewDispatcher
		{
			get { return MvxSingleton<IMvxMainThreadDispatcher>.Instance as IMvxViewDispatcher; }
		}

		/// <summary>Runs the action on the UI thread; without a dispatcher it runs in place.</summary>
		protected void InvokeOnMainThread(Action action)
		{
			var dispatcher = MvxSingleton<IMvxMainThreadDispatcher>.Instance;
			if (dispatcher == null)
			{
				action();
			}
			else
			{
				dispatcher.RequestMainThreadAction(action);
			}
		}
	}

	/// <summary>PropertyChanged is always raised on the UI thread.</summary>
	public abstract class MvxNotifyPropertyChanged : MvxMainThreadDispatchingObject, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public void RaisePropertyChanged<T>(Expression<Func<T>> property)
		{
			var body = property.Body as UnaryExpression;
			var member = (MemberExpression)(body != null ? body.Operand : property.Body);
			RaisePropertyChanged(member.Member.Name);
		}

		public void RaisePropertyChanged(string whichProperty)
		{
			RaisePropertyChanged(new PropertyChangedEventArgs(whichProperty));
		}

		/// <summary>An empty property name tells listeners that every property may have changed.</summary>
		public void RaiseAllPropertiesChanged()
		{
			RaisePropertyChanged(new PropertyChangedEventArgs(string.Empty));
		}

		private void RaisePropertyChanged(PropertyChangedEventArgs args)
		{
			if (PropertyChanged != null)
			{
				InvokeOnMainThread(() => PropertyChanged?.Invoke(this, args));
			}
		}
	}
}
