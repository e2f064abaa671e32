/*
 * Wraps a task-returning delegate as an MvvmCross command that reports itself unavailable while
 * its task is still running, so a bound control cannot start the work twice. Execute sets an
 * isExecuting flag and raises CanExecuteChanged before and after awaiting the delegate, and
 * CanExecute combines that flag with the caller's predicate. The generic variant does the same,
 * passing the command parameter through as TArg.
 */
using System;
using System.Threading.Tasks;

using Cirrious.MvvmCross.ViewModels;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class AsyncCommand : IMvxCommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        public AsyncCommand(Func<Task> execute)
            : this(execute, () => true)
        {
        }

        public AsyncCommand(Func<Task> execute, Func<bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Set only by Execute, and true from the start of the delegate until its task finishes or
        /// fails.
        /// </summary>
        private bool isExecuting;

        public bool CanExecute(object parameter)
        {
            return !isExecuting && _canExecute();
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Does not consult CanExecute itself, so the re-entry guard holds only for callers that
        /// check CanExecute first. Because this is async void, a faulted task is rethrown on the
        /// calling synchronization context after the finally block has cleared the flag.
        /// </summary>
        public async void Execute(object parameter)
        {
            this.isExecuting = true;
            // Raised before awaiting so bound controls disable while the task runs.
            this.RaiseCanExecuteChanged();

            try
            {
                await _execute();
            }
            finally
            {
                this.isExecuting = false;
                this.RaiseCanExecuteChanged();
            }
        }

        public void RaiseCanExecuteChanged()
        {
            if (this.CanExecuteChanged != null)
                this.CanExecuteChanged(this, new EventArgs());
        }
        
        public void Execute()
        {
            this.Execute(null);
        }

        public bool CanExecute()
        {
            return this.CanExecute(null);
        }
    }

    /// <summary>
    /// Same flow as AsyncCommand, and TArg is limited to reference types because the parameter is
    /// converted with as.
    /// </summary>
    public class AsyncCommand<TArg> : IMvxCommand where TArg : class
    {
        private readonly Func<TArg, Task> _execute;
        private readonly Func<TArg, bool> _canExecute;


        public AsyncCommand(Func<TArg, Task> execute)
            : this(execute, x => true)
        {
        }

        public AsyncCommand(Func<TArg, Task> execute, Func<TArg, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }
        private bool isExecuting;

        public bool CanExecute(object parameter)
        {
            // A parameter that is not a TArg reaches the predicate as null.
            return !isExecuting && _canExecute(parameter as TArg);
        }

        public event EventHandler CanExecuteChanged;

        public async void Execute(object parameter)
        {
            this.isExecuting = true;
            this.RaiseCanExecuteChanged();

            try
            {
                await _execute(parameter as TArg);
            }
            finally
            {
                this.isExecuting = false;
                this.RaiseCanExecuteChanged();
            }
        }

        public void RaiseCanExecuteChanged()
        {
            if (this.CanExecuteChanged != null)
                this.CanExecuteChanged(this, new EventArgs());
        }

        /// <summary>
        /// Passes a null argument to both delegates.
        /// </summary>
        public void Execute()
        {
            this.Execute(null);
        }

        public bool CanExecute()
        {
            return this.CanExecute(null);
        }
    }
}
