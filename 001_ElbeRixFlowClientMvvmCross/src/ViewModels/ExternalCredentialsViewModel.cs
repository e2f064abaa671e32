/*
 * Asks the server which passwords a user needs for external systems, collects them if there are
 * any, and then starts a session. InitFromBundle reads the user name, the OpenId flag and the
 * serialized authentication info, then fetches the required credentials through the progress
 * service. If none are needed it logs in straight away; otherwise it fills a list of rows for the
 * view to bind. Login starts a session either from the OpenId identity token or from the user name
 * and Flow password, saves state and the server address, and moves to the home screen. Errors
 * inside the WaitFor lambdas are stored in a local and rethrown after WaitFor returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.ExternalCredentials;
using ElbeRix.Flow.Client.Persistence;
using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Communication.DC.Authentication;
using ElbeRix.Flow.Strings;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
    public class ExternalCredentialsViewModel : ViewModelBase
    {
        /// <summary>
        /// Set from the bundle in InitFromBundle and used only on the OpenId path, for its identity
        /// token and to attach to the new session.
        /// </summary>
        private SharedOpenIdAuthenticationInfo authenticationInfo;
        /// <summary>
        /// Filled during Login from the credential marked as the Flow domain; it is null when there
        /// is no such credential.
        /// </summary>
        private string flowPassword;
        private readonly Lazy<Translations> translations;
        private IEnumerable<SharedExternalCredential> externalCredentials; 

        public bool HasSetFocus { get; set; }

        private readonly string LastUserNameKey = "LastUserName";

        /// <summary>
        /// Holds one header view model followed by one ExternalCredentialViewModel per credential.
        /// LoadDataSource appends without clearing, so a second call would add duplicate rows.
        /// </summary>
        public List<object> ExternalCredentialsDataSource = new List<object>();

        #region Constructor
        
        public ExternalCredentialsViewModel()
        {
            InitializeCommands();
            // Contact and App state are read only on first access to Translations. The false
            // argument makes the Lazy not thread-safe, so first access should come from a single
            // thread.
            translations = new Lazy<Translations>(() => new Translations(XDocument.Parse(this.Contact.ServerInfo.TranslationsXml), this.App.State.FlowClient.LanguageCode), false);
        }

        #endregion

        #region Properties

        public string UserName { get; private set; }
        public bool UseOpenId{get; private set;} 

        public FlowServerContact Contact
        {
            get { return this.App.State.ServerContact; }
        }

        public Translations Translations
        {
            get { return this.translations.Value; }
        }

        #endregion
        
        #region Commands

        public IMvxCommand LoginCommand
        {
            get;
            private set;
        }

        public IMvxCommand CancelCommand
        {
            get;
            private set;
        }

        public IMvxCommand AuthenticateOpenIdCommand
        {
            get;
            private set;
        }

        public void CloseExternalCredentials()
        {
            Close(this);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Because this is async void, the caller cannot await it and does not see exceptions
        /// raised after the first await.
        /// </summary>
        protected override async void InitFromBundle(IMvxBundle parameters)
        {
            UserName = parameters.Data["USER_NAME"];
            // bool.Parse accepts only "true" or "false" in any letter case; any other text throws.
            UseOpenId = bool.Parse(parameters.Data["USE_OPEN_ID"]);
            authenticationInfo = JsonConvert.DeserializeObject<SharedOpenIdAuthenticationInfo>(parameters.Data["SERIALIZED_AUTH_INFO"]);

            // Set prefrences
            if (!UseOpenId)
            {
                // For user-name logins the OpenId flag is cleared up front; the OpenId path sets
                // it only after a session has started.
                var preferencesService = Mvx.Resolve<ISharedPreferencesService>();
                preferencesService.PutSharedBool("LoggedInWithOpenId", false);
            }

            //Check if indeed we need to collect external credentials or if we should login directly
            this.externalCredentials = await this.GetExternalCredentials();
            // GetExternalCredentials also returns an empty sequence when the lookup throws, so
            // both "nothing required" and a failed lookup lead straight to Login.
            if (!this.externalCredentials.Any())
            {
                await this.Login();
            }
            else
            {
                LoadDataSource();
            }
        }

        public void LoadDataSource()
        {
            // Select is deferred, so Any and AddRange each run it; the rows that are added come
            // from the second run.
            var externalCredentialDataSource = this.externalCredentials.Select(credential => new ExternalCredentialViewModel(credential, this));

            if (externalCredentialDataSource.Any())
            {
                // The header is added only when there is at least one row, so an empty list stays
                // empty.
                ExternalCredentialsDataSource.Add(new ExternalCredentialHeaderViewModel { CredentialHeader = Translations.SystemCredentials });
                ExternalCredentialsDataSource.AddRange(externalCredentialDataSource);
            }

            // The list is changed in place and has no setter, so the change has to be raised by
            // hand for bindings to refresh.
            base.RaisePropertyChanged("ExternalCredentialsDataSource");
        }

        #endregion

        #region Methods

        private void InitializeCommands()
        {
            // CanLogin controls whether LoginCommand is enabled.
            this.LoginCommand = new AsyncCommand(() => Login(), () => CanLogin());
            this.CancelCommand = new MvxCommand(CloseExternalCredentials);
        }

        /// <summary>
        /// Returns false until the credentials are loaded, then true only if every credential has a
        /// password. For example, two credentials with one blank password give false; an empty list
        /// gives true, because All is true for an empty sequence.
        /// </summary>
        private bool CanLogin()
        {
            if (externalCredentials == null)
            {
                return false;
            }

            return externalCredentials.All(externalCredential =>
                                         {
                                             return !string.IsNullOrEmpty(externalCredential.Password);
                                         });
        }

        private async Task Login()
        {
            Exception exc = null;
            // Save the username in the shared preferences
            var preferences = Mvx.Resolve<ISharedPreferencesService>();
            // The name is saved before the attempt, so it is kept even when login fails.
            preferences.PutSharedString(this.LastUserNameKey, this.UserName);
            try
            {
                // The lambda catches its own exception and returns null, so WaitFor always
                // finishes; exc is checked once it returns.
                var session = await Mvx.Resolve<IProgressService>().WaitFor(() =>
                {
                    try
                    {
                        if (UseOpenId)
                        {
                            // The OpenId path sends the identity token together with every
                            // collected credential, then stores the authentication info on the
                            // session it just created.
                            RuntimeSession runtimeSession = new RuntimeSession(Contact.StartSessionWithOpenIdAndExternalCredentials(authenticationInfo.IdentityToken, externalCredentials));
                            runtimeSession.FlowSession.SetOpenIdAuthenticationInfo(authenticationInfo);
                            var preferencesService = Mvx.Resolve<ISharedPreferencesService>();
                            preferencesService.PutSharedBool("LoggedInWithOpenId", true);

                            return runtimeSession;
                        }
                        // The null-conditional makes the password null when no credential is
                        // flagged as Flow domain, for example when the server did not require a
                        // Flow password.
                        flowPassword = externalCredentials.SingleOrDefault(cred => cred.IsFlowDomain)?.Password;
                        var rs = new RuntimeSession(Contact.StartSession(UserName, flowPassword, externalCredentials));
                        var sharedPreferencesService = Mvx.Resolve<ISharedPreferencesService>();
                        sharedPreferencesService.PutSharedBool("LoggedInWithOpenId", false);

                        return rs;
                    }
                    catch (Exception exception)
                    {
                        exc = exception;
                    }
                    return null;
                });

                if (exc != null)
                    throw exc as FlowClientUserMessageException ?? new FlowClientUserMessageException(exc.Message, exc.InnerException);

                // Both flags are reset to false after every successful login.
                preferences.PutSharedBool("HAS_ASKED_FOR_AUTO_RELOAD_SETTING_2", false);
                preferences.PutSharedBool("HAS_ASKED_FOR_AUTO_RELOAD_SETTING_NO_OFFLINE", false);
                this.App.SaveState(session);
                this.App.SaveServerAddress(new ServerDropDownViewModel { ServerName = Contact.InstallationName, Url = Contact.FlowClient.ServerAddress});
                this.ChangePresentation(new ClearHistoryPresentationHint());
                this.ShowViewModel<HomeViewModel>();
            }
            catch (FlowClientUserMessageException ex)
            {
                Mvx.Resolve<IErrorService>().ShowUserMessageException(ex, true);
                // With no credentials, no rows were ever shown, so this screen closes itself after
                // the error. Otherwise it stays open so the passwords can be corrected.
                if (!externalCredentials.Any())
                {
                    this.Close(this);
                }
            }
            catch (Exception ex)
            {
                Mvx.Resolve<IErrorService>().ShowUserMessageException(new FlowClientUserMessageException((ex ?? new Exception("The server is unaliable, please contact your system administrator if the problem remains")).Message, (ex ?? new Exception("The server is unaliable, please contact your system administrator if the problem remains")).InnerException), false);
            }
        }

        private async Task<IEnumerable<SharedExternalCredential>> GetExternalCredentials()
        {
            var progressService = Mvx.Resolve<IProgressService>();
            // Get External Credentials
            try
            {
                SharedRequiredCredentialCollection requiredCredentials = null;
                Exception exc = null;
                requiredCredentials = await progressService.WaitFor(() =>
                {
                    try
                    {
                        return this.Contact.GetRequiredExternalCredentials(this.UserName);
                    }
                    catch (Exception exception)
                    {
                        exc = exception;
                    }

                    return null;
                });

                // The wrapped exception is caught by the outer catch below, so it ends in an empty
                // result.
                if (exc != null)
                    throw new FlowClientUserMessageException(exc.Message, exc.InnerException);

                var flowCredentialRequired = requiredCredentials.FlowPasswordRequired;
                var credentials = new List<SharedExternalCredential>();

                // The Flow entry is put first and has no password; the user fills it in through
                // its row. OpenId logins never collect a Flow password.
                if (flowCredentialRequired && !UseOpenId)
                {
                    credentials.Add(new SharedExternalCredential
                    {
                        Domain = "Flow",
                        UserName = this.UserName,
                        IsFlowDomain = true
                    });
                }
                credentials.AddRange(requiredCredentials.ExternalCredentials);
                return credentials;

            }catch(Exception)
            {}
            // Reached only when an exception was caught; InitFromBundle treats this empty sequence
            // as a case that needs no credentials.
            return Enumerable.Empty<SharedExternalCredential>();
}

        #endregion
    }
}
