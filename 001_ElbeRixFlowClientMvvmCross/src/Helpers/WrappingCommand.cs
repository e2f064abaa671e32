/*
 * A command bound to one item: it runs the wrapped command with that item as its parameter and
 * passes on the wrapped command's CanExecuteChanged until it is disposed.
 */
using System;
using System.Windows.Input;
using Cirrious.MvvmCross.ViewModels;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
	public class WrappingCommand : ICommand, IDisposable
	{
		private readonly IMvxCommand command;
		private readonly object item;

		public WrappingCommand(IMvxCommand command, object item)
		{
			this.command = command;
			this.item = item;
			this.command.CanExecuteChanged += OnCanExecuteChanged;
		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return command.CanExecute(item);
		}

		public void Execute(object parameter)
		{
			command.Execute(item);
		}

		public void Dispose()
		{
			command.CanExecuteChanged -= OnCanExecuteChanged;
		}

		private void OnCanExecuteChanged(object sender, EventArgs e)
		{
			CanExecuteChanged?.Invoke(this, e);
		}
	}
}
