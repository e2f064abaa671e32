/*
 * Shows a machine step as its client message, status and time. Status changes decide visibility,
 * and the step takes a history sub cell only when it is historical and visible.
 */
using ElbeRix.Flow.Engine.Runtime.Step;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution
{
    public class MachineStepViewModel : StepViewModelBase
    {
        string statusText;

        public string StatusText
        {
            get { return statusText; }
            set
            {
                statusText = value;
                RaisePropertyChanged("StatusText");
            }
        }

        StepStatus status;

        public StepStatus Status
        {
            get { return status; }
            set {
                status = value;
                // IsVisible reads Status, so it is re-raised with it.
                RaisePropertyChanged("Status");
                RaisePropertyChanged("IsVisible");
            }
        }

        bool isHistorical;

        public override int GetStepSubCellCount(LayoutDimension dimension)
        {
            // A historical step with a message gives 1; a live step gives 0 even while running,
            // because isHistorical is false.
            return IsVisible && isHistorical ? 1 : 0;
        }

        public override bool ShowInHistory
        {
            get
            {
                return !string.IsNullOrEmpty(ClientMessage);
            }
        }

        public bool IsVisible
        {
            get
            {
                // Steps built by StepViewModelFactory always have a non-empty ClientMessage, so
                // for them this is true whatever the status.
                return Status == StepStatus.Running || !string.IsNullOrEmpty(ClientMessage);
            }
        }

        public MachineStepViewModel(MachineStepInstance model, bool isHistorical) : base(model)
        {
        	this.isHistorical = isHistorical;
            ClientMessage = model.ClientMessage;
            // Historical steps start as Completed; the field is set directly, so no notification
            // fires.
            if (isHistorical)
            {
                status = StepStatus.Completed;
            }
        }

        public string TimeString 
        {
            get
            {
                // "t" is the current culture's short time pattern.
                return Model.Timestamp.ToString("t");
            }
        }

        public string ClientMessage { get; private set; }

        public string ErrorMessage { get; private set; }
    }
}
