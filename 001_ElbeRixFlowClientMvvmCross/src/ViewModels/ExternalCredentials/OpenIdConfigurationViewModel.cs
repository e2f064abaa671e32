/*
 * Presents one OpenID configuration together with its sign-in state. The displayed name is the
 * authority URL, and the status text is derived from the authentication flag. Only the
 * IsAuthenticated setter changes that state, and it raises notifications for both itself and
 * Status so bound views refresh the text too.
 */
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Communication.DC.Administration;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.ExternalCredentials
{
    public class OpenIdConfigurationViewModel : MvxNotifyPropertyChanged
    {
        private bool isAuthenticated;

        public OpenIdConfigurationViewModel(SharedUltimateOpenIdConfiguration openIdConfiguration, bool isAuthenticated)
        {
            OpenIdConfiguration = openIdConfiguration;
            this.isAuthenticated = isAuthenticated;
        }

        public SharedUltimateOpenIdConfiguration OpenIdConfiguration { get; private set; }

        public string Name
        {
            get { return OpenIdConfiguration.AuthorityUrl; }
        }
        public string Status 
        {
            // Fixed English strings, not taken from any translations object.
            get { return isAuthenticated ? "Signed in" : "Not signed in"; }
        }
        public bool IsAuthenticated
        {
            get { return isAuthenticated; }
            set { isAuthenticated = value; RaisePropertyChanged(() => IsAuthenticated); RaisePropertyChanged(() => Status); }
        }
    }
}
