    /*
     * Represents one exit button of a user step. It listens to the parent step for changes in
     * acceptability and busy state, and then refreshes its enabled state, text color and command
     * state. When selected, it passes itself to the parent's SelectExitCommand. An always-enabled
     * exit bypasses the acceptability check.
     */
    using Cirrious.MvvmCross.ViewModels;
    using ElbeRix.Flow.Engine.Runtime.Step;
    
    namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution {
        public class UserStepExitViewModel : MvxNotifyPropertyChanged {
    
            private UserStepViewModel parent;
            private UserStepExit exit;
    
            public UserStepExitViewModel(UserStepViewModel parent, UserStepExit exit) {
                this.parent = parent;
                this.exit = exit;
    
                ExitSelectedCommand = new MvxCommand(ExitSelected, CanSelectExit);
    
                this.parent.PropertyChanged += Parent_PropertyChanged;
            }
    
            private void Parent_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // IsEnabled, ButtonTextColor and the command's state depend on exactly these two
                // parent properties.
                if (e.PropertyName == nameof(parent.IsAcceptable) || e.PropertyName == nameof(parent.IsBusy)) {
                    RaisePropertyChanged(nameof(IsEnabled));
                    RaisePropertyChanged(nameof(ButtonTextColor));
                    // Makes bound buttons query CanSelectExit again.
                    ExitSelectedCommand.RaiseCanExecuteChanged();
                }
            }
    
            private bool CanSelectExit() {
                // The && binds tighter than ||, so an always-enabled exit stays selectable even
                // while the parent is busy. Any other exit needs the parent's command to allow
                // execution and the parent to be idle.
                return exit.IsAlwaysEnabled || parent.SelectExitCommand.CanExecute() && !parent.IsBusy;
            }
    
            private void ExitSelected() {
                // The parent's command is checked again with this exit as its parameter before it
                // runs. A selection that the parent no longer allows does nothing.
                if (parent.SelectExitCommand.CanExecute(this)) {
                    parent.SelectExitCommand.Execute(this);
                }
            }
    
            public IMvxCommand ExitSelectedCommand { get; private set; }
            public UserStepExit Exit { get { return exit; } }

            public string Text {
                get {
                    // A null or empty exit text falls back to the session's translated "Next"
                    // label.
                    if (string.IsNullOrEmpty(exit.Text)) {
                        return parent.Translations.Next;
                    } else {
                        return exit.Text;
                    }
                }
            }
    
            /// <summary>
            /// Unlike CanSelectExit, this ignores the busy state; ButtonTextColor accounts for busy
            /// separately.
            /// </summary>
            public bool IsEnabled { get { return exit.IsAlwaysEnabled || parent.IsAcceptable; } }
            public bool IsDefault { get { return exit.IsDefault; } }
            public bool IsAlwaysEnabled { get { return exit.IsAlwaysEnabled; } }
            public string ButtonTextColor
            {
                get
                {
                    // The grey fallback is used when the exit is disabled, the parent is busy, or
                    // the active theme has no button color.
                    if (IsEnabled && !parent.IsBusy && !string.IsNullOrEmpty(App.Instance.ActiveTheme.ColorHexCodeButton))
                    {
                        return App.Instance.ActiveTheme.ColorHexCodeButton;
                    }
                    return "#C9C9C9";
                }
            }
        }
    
    }
