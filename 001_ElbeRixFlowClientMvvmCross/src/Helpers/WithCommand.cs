/*
 * Pairs an item with a command for binding. Disposing it disposes the command when that command is
 * IDisposable and clears the Command reference, leaving Item unchanged.
 */
using System;
using System.Windows.Input;
using System.Runtime.CompilerServices;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
	public class WithCommand<T> : IDisposable
	{
		public WithCommand(T item, ICommand command)
		{
			Command = command;
			Item = item;
		}

		public T Item { get; private set; }

		public ICommand Command { get; private set; }

		public void Dispose()
		{
			Dispose (true);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				var dispose = Command as IDisposable;
				if (dispose != null)
				{
					dispose.Dispose ();
				}
				Command = null;
			}
		}
	}
}
