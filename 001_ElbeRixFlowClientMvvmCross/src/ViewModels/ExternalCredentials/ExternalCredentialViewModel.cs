/*
 * Wraps one shared external credential so it can be edited in a list owned by a parent credentials
 * view model. Domain and user name are read straight from the credential, and the placeholder
 * comes from the parent's translations. Setting the password writes into the credential object
 * itself, then asks the parent's login command to re-check whether it can run.
 */
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Communication.DC.Authentication;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.ExternalCredentials
{
    public class ExternalCredentialViewModel : MvxNotifyPropertyChanged
    {
        private readonly ExternalCredentialsViewModel parentViewModel;

        public ExternalCredentialViewModel(SharedExternalCredential externalCredential, ExternalCredentialsViewModel parentViewModel)
        {
            ExternalCredential = externalCredential;
            this.parentViewModel = parentViewModel;
        }

        public SharedExternalCredential ExternalCredential { get; private set; }

        public string Domain
        {
            get { return ExternalCredential.Domain; }
        }

        public string UserName
        {
            get { return ExternalCredential.UserName; }
        }

        public string Placeholder
        {
            get { return parentViewModel.Translations.Password; }
        }

        public string Password
        {
            get { return ExternalCredential.Password; }
            set
            {
                ExternalCredential.Password = value;
                // Runs on every set, even when the value is unchanged; no PropertyChanged is
                // raised for Password itself.
                parentViewModel.LoginCommand.RaiseCanExecuteChanged();
            }
        }

    }
}
