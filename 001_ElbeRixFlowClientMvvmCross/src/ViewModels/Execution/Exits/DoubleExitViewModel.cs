    /*
     * Shows two exits side by side in one cell. When either exit's IsEnabled changes, this view
     * model raises IsEnabled and ButtonTextColor notices under its own name, though it declares
     * neither property. The exits' events keep references to this view model through the handlers.
     */
    using Cirrious.MvvmCross.ViewModels;
    
    namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Exits
    {
        public class DoubleExitViewModel : MvxNotifyPropertyChanged, IExitViewModel
        {
            public DoubleExitViewModel(UserStepExitViewModel leftExit, UserStepExitViewModel rightExit)
            {
                LeftExit = leftExit;
                RightExit = rightExit;
    
                LeftExit.PropertyChanged += LeftExit_PropertyChanged;
                RightExit.PropertyChanged += RightExit_PropertyChanged;
            }
    
            /// <summary>
            /// Set by the owner of the cell list; changing it raises no notice.
            /// </summary>
            public bool IsLast { get; set; }

            public bool ShouldTakeFullTabletWidth { get { return true; } }

            // An exit shows no control.
            public Controls.ControlViewModelBase ControlViewModel { get { return null; } }
    
            private void LeftExit_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Only IsEnabled is relayed. The exit raises IsEnabled and ButtonTextColor
                // together, so one check covers both.
                if (e.PropertyName == nameof(LeftExit.IsEnabled))
                {
                    RaisePropertyChanged("IsEnabled");
                    RaisePropertyChanged("ButtonTextColor");
                }
            }
    
            private void RightExit_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                if (e.PropertyName == nameof(RightExit.IsEnabled))
                {
                    RaisePropertyChanged("IsEnabled");
                    RaisePropertyChanged("ButtonTextColor");
                }
            }

            public UserStepExitViewModel LeftExit { get; private set; }
            public UserStepExitViewModel RightExit { get; private set; }
        }
    }
