/*
 * Holds one settable header string, with no change notification or other behavior.
 */
namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.ExternalCredentials
{
    public class ExternalCredentialHeaderViewModel
    {
        public ExternalCredentialHeaderViewModel()
        {
        }

        public string CredentialHeader { get; set; }
    }
}
