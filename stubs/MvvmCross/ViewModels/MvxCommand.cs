// Stand-in for MvvmCross 3: commands bound to delegates.
namespace Cirrious.MvvmCross.ViewModels
{
	public interface IMvxCommand : ICommand
	{
		void RaiseCanExecuteChanged();

		void Execute();

		bool CanExecute();
	}

	public abstract class MvxCommandBase
	{
		/// <summary>
		/// Handlers are held by a plain event here, so each subscriber stays referenced, whereas
		/// MvvmCross by default keeps them through weak references.
		/// </summary>
		public event EventHandler CanExecuteChanged;

		public void RaiseCanExecuteChanged()
		{
			CanExecuteChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>Execute runs the delegate only while CanExecute allows it.</summary>
	public class MvxCommand : MvxCommandBase, IMvxCommand
	{
		private readonly Action execute;
		private readonly Func<bool> canExecute;

		public MvxCommand(Action execute, Func<bool> canExecute = null)
		{
			this.execute = execute;
			this.canExecute = canExecute;
		}

		public bool CanExecute(object parameter)
		{
			return canExecute == null || canExecute();
		}

		public bool CanExecute()
		{
			return CanExecute(null);
		}

		public void Execute(object parameter)
		{
			if (CanExecute(parameter))
			{
				execute();
			}
		}

		public void Execute()
		{
			Execute(null);
		}
	}

	public class MvxCommand<T> : MvxCommandBase, IMvxCommand
	{
		private readonly Action<T> execute;
		private readonly Func<T, bool> canExecute;

		public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
		{
			this.execute = execute;
			this.canExecute = canExecute;
		}

		public bool CanExecute(object parameter)
		{
			return canExecute == null || canExecute(ToArgument(parameter));
		}

		public bool CanExecute()
		{
			return CanExecute(null);
		}

		public void Execute(object parameter)
		{
			if (CanExecute(parameter))
			{
				execute(ToArgument(parameter));
			}
		}

		public void Execute()
		{
			Execute(null);
		}

		private static T ToArgument(object parameter)
		{
			return parameter == null ? default(T) : (T)parameter;
		}
	}
}
