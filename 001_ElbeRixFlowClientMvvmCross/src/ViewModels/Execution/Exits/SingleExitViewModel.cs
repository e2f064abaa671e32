    /*
     * Wraps one exit as a full-width cell. When the exit's IsEnabled changes, it raises IsEnabled
     * and ButtonTextColor notices for views bound to the cell. The exit's event keeps this view
     * model referenced through the handler.
     */
    using Cirrious.MvvmCross.ViewModels;
    
    namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Exits
    {
        public class SingleExitViewModel : MvxNotifyPropertyChanged, IExitViewModel
        {
            public SingleExitViewModel(UserStepExitViewModel exit)
            {
                Exit = exit;
    
                Exit.PropertyChanged += Exit_PropertyChanged;
            }
    
            private void Exit_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Only IsEnabled is relayed, because the exit raises its ButtonTextColor notice
                // together with it.
                if (e.PropertyName == nameof(Exit.IsEnabled))
                {
                    RaisePropertyChanged("IsEnabled");
                    RaisePropertyChanged("ButtonTextColor");
                }
            }

            public UserStepExitViewModel Exit
            {
                get;
                private set;
            }

            public bool IsLast { get; set; }

            public bool ShouldTakeFullTabletWidth { get { return true; } }

            // An exit shows no control.
            public Controls.ControlViewModelBase ControlViewModel { get { return null; } }
        }
    }
