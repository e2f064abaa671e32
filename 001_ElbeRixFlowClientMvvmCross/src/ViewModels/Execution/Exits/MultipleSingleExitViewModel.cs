    /*
     * Wraps one exit as a full-width cell. It relays the exit's IsEnabled changes as its own
     * IsEnabled and ButtonTextColor notices, which views bound to this cell can observe. The
     * exit's event holds a reference to this view model through the handler.
     */
    using Cirrious.MvvmCross.ViewModels;
    
    namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Exits
    {
        public class MultipleSingleExitViewModel : MvxNotifyPropertyChanged, IExitViewModel
        {
            public MultipleSingleExitViewModel(UserStepExitViewModel exit)
            {
                Exit = exit;
    
                Exit.PropertyChanged += Exit_PropertyChanged;
            }
    
            private void Exit_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Other property changes of the exit are ignored.
                if (e.PropertyName == nameof(Exit.IsEnabled))
                {
                    RaisePropertyChanged("IsEnabled");
                    RaisePropertyChanged("ButtonTextColor");
                }
            }
    
            public UserStepExitViewModel Exit { get; private set; }
    
            public bool IsLast { get; set; }

            public bool ShouldTakeFullTabletWidth { get { return true; } }

            // An exit shows no control.
            public Controls.ControlViewModelBase ControlViewModel { get { return null; } }
        }
    }
