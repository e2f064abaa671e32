    /*
     * Wraps a checkpoint step instance for display by copying its title, text and timestamp once
     * in the constructor, so later changes to the instance do not show here. Checkpoints always
     * appear in the step history.
     */
    using ElbeRix.Flow.Engine.Runtime.Step;
    
    namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution {
        public class CheckpointViewModel : StepViewModelBase
        {
            public CheckpointViewModel(CheckpointStepInstance checkpointStepInstance) : base(checkpointStepInstance)
            {
                Title = checkpointStepInstance.Title;
                Text = checkpointStepInstance.Text;
                // The "t" format is the current culture's short time pattern, such as 14:05 or
                // 2:05 PM, so the date part is dropped.
                TimeStampString = checkpointStepInstance.Timestamp.ToString("t");
            }
    
            public string Title { get; private set; }
            public string Text { get; private set; }
            public string TimeStampString { get; private set; }
    
            public override bool ShowInHistory {
                get { return true; }
            }
        }
    }
