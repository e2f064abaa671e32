/*
 * Shows a step where the job waits for other users. It offers details and refresh texts and a
 * command that asks the parent to refresh the hold status. While this step is the parent's current
 * step it also runs that refresh on its own every REFRESH_INTERVAL milliseconds.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Engine.Runtime.Step;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution
{
    public class JoinStepViewModel : StepViewModelBase
    {
        private ExecutionViewModel parent;

        public JoinStepViewModel(JoinStepInstance model, ExecutionViewModel parent):base(model)
        {
            this.parent = parent;
            // Always executable; it runs the parent's RefreshHoldStatus.
            RefreshHoldStatusCommand = new AsyncCommand(this.parent.RefreshHoldStatus, () => true);
            // StartTimer runs synchronously up to its first await, so cts is assigned before the
            // constructor returns and StopTimer can be called at any later point.
            StartTimer();
        }

        public string MessageText
        {
            get { return parent.MainExecutionWrapperViewModel.Translations.WaitingForUsers; }
        }

        public string DetailsButtonText
        {
            get { return parent.MainExecutionWrapperViewModel.Translations.Details.ToUpperInvariant(); }
        }

        public string RefreshButtonText
        {
            get { return parent.MainExecutionWrapperViewModel.Translations.Refresh.ToUpperInvariant(); }
        }

        public Cirrious.MvvmCross.ViewModels.IMvxCommand RefreshHoldStatusCommand { get; private set; }

        private readonly int REFRESH_INTERVAL = 15000;
        private CancellationTokenSource cts;

        public async Task StartTimer()
        {
            cts = new CancellationTokenSource();
            // StopTimer cancels cts; a pending Delay then throws OperationCanceledException, which
            // is caught, and this loop check ends the polling.
            while (!cts.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(REFRESH_INTERVAL, cts.Token);
                    // Only the join step the job waits at refreshes; one rebuilt for the history
                    // or left out of the trail stops here.
                    if (parent.CurrentStepOrNull == this)
                        RefreshHoldStatusCommand.Execute();
                    else
                        StopTimer();
                }
                catch (OperationCanceledException) { }
            }
        }

        public void StopTimer()
        {
            cts.Cancel();
        }
    }
}
