/*
 * Runs the sign-in screen for a connected Flow server. It shows translated labels and the server
 * contact's login options to the view, and turns user actions into commands. A plain user-name
 * login, and an OpenID login on servers newer than 6.11, hand off to ExternalCredentialsViewModel
 * through a string bundle. Older OpenID and the old Azure AD path start a session here instead,
 * save it to app state, clear history and show HomeViewModel. The OpenID result stored by
 * LoginWithOpenId is shared state, read later by Enter, EnterWithCredentials and
 * StartSessionWithOpenId.
 */
namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using System.Xml.Linq;
	using Cirrious.CrossCore;
	using Cirrious.MvvmCross.ViewModels;
	using ElbeRix.Flow.Client;
	using ElbeRix.Flow.Client.MvvmCross.Helpers;
	using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
	using ElbeRix.Flow.Client.Persistence;
	using ElbeRix.Flow.Client.Runtime;
	using ElbeRix.Flow.Client.Runtime.Persistence;
	using ElbeRix.Flow.Communication.DC.Administration;
	using ElbeRix.Flow.Communication.DC.Authentication;
	using ElbeRix.Flow.Strings;
	using Newtonsoft.Json;

	public class EnterViewModel : ViewModelBase
	{
		private string userName;

		private string password;
		
		/// <summary>
		/// Set only when LoginWithOpenId authenticates successfully. Until then it is null, and
		/// Enter serializes it as the JSON literal null.
		/// </summary>
		private SharedOpenIdAuthenticationInfo openIdAuthenticationInfo;

		/// <summary>
		/// Lazy, so ServerInfo.TranslationsXml and LanguageCode are read only on first access. The
		/// false argument turns off thread-safe initialization.
		/// </summary>
		private Lazy<Translations> translations;
		private readonly string LastUserNameKey = "LastUserName";

		public EnterViewModel()
		{
			// Must run before UserName is assigned, because the setter's callback calls
			// EnterCommand.RaiseCanExecuteChanged.
			this.InitializeCommands();
			this.UserName = this.GetLastUserName();

			this.translations = new Lazy<Translations>(() => 
				new Translations(
					XDocument.Parse(this.Contact.ServerInfo.TranslationsXml),
					this.App.State.FlowClient.LanguageCode), false);

			// Resets this shared flag to false every time the view model is constructed.
			Mvx.Resolve<ISharedPreferencesService>().PutSharedBool("HAS_ASKED_FOR_AUTO_RELOAD_SETTING_2", false);
		}

		protected override void InitFromBundle(IMvxBundle parameters)
		{
			base.InitFromBundle(parameters);

			// Auto-starts OpenID only when arriving from the unconnected screen and OpenID is the
			// server's only login option. If the command cannot execute, execution falls through
			// to the logout check below.
			if (parameters.Data.ContainsKey("FROM_UNCONNECTED") && this.HasOpenIdConfiguration && !this.SupportsSignInWithUserNameAndPassword)
			{
				if (this.LoginWithOpenIdCommand.CanExecute())
				{
					this.LoginWithOpenIdCommand.Execute();
					return;
				}
			}

			// Only the key's presence matters; its value is ignored.
			if (parameters.Data.ContainsKey("OPENID_LOGOUT"))
			{
				this.LogOutFromOpenId = true;
			}
		}
		
		public bool LogOutFromOpenId { get; set; }

		public Translations Translations
		{
			get
			{
				return this.translations.Value;
			}
		}

		public string Login
		{
			get
			{
				return this.Translations.Login;
			}
		}

		public string LoginFlowUser
		{
			get
			{
				return this.Translations.LoginFlowUser;
			}
		}

		public string LoginDomain
		{
			get
			{
				return this.Translations.LoginDomain;
			}
		}

		public string AzureAdText
		{
			get
			{
				return this.Translations.MicrosoftAzureAD;
			}
		}

		public string Version
		{
			get
			{
				return this.Translations.Version;
			}
		}
		
		public string Or
		{
			get
			{
				return this.Translations.Or;
			}
		}

		public string OrLowerCase
		{
			get
			{
				return this.Translations.OrLowerCase;
			}
		}

		public string MicrosoftDomainAccount
		{
			get
			{
				return this.Translations.MicrosoftDomainAccount;
			}
		}

		public string DisconnectText
		{
			get
			{
				return this.Translations.Disconnect;
			}
		}

		public bool SupportsSignInWithUserNameAndPassword
		{
			get
			{
				return this.Contact.SupportsUserNameAndPasswordLogin;
			}
		}

		public bool HasOpenIdConfiguration
		{
			get
			{
				return this.Contact.HasOpenIdConfiguration;
			}
		}

		public bool ShowMoreIndicator
		{
			get
			{
				// Example: OpenID together with user-name login gives true; the old Azure path
				// alone gives true; OpenID alone gives false.
				return (this.HasOpenIdConfiguration && this.SupportsSignInWithUserNameAndPassword) || this.ShouldUseOldAzureADLogin;
			}
		}

		public string UserNameHint
		{
			get
			{
				return Translations.UserId;
			}
		}

		public string PasswordHint
		{
			get
			{
				return Translations.Password;
			}
		}

		public string FlowLoginHeaderText
		{
			get
			{
				return Translations.Flow6Login.ToUpper();
			}
		}

		public string LoginButtonText
		{
			get
			{
				return Translations.LogIn;
			}
		}

		public string UserName
		{
			get
			{
				return this.userName;
			}
			set
			{
				this.userName = value;

				// Unlike the Password setter, the notification and the CanExecute refresh are
				// marshalled to the main thread. This matters because the async login paths also
				// assign UserName.
				this.InvokeOnMainThread(() =>
				{
					this.RaisePropertyChanged(() => UserName);
					this.EnterCommand.RaiseCanExecuteChanged();
				});
			}
		}

		public string IdToken { get; private set; }

		public string Password
		{
			get
			{
				return this.password;
			}
			set
			{
				this.password = value;
				this.RaisePropertyChanged(() => Password);
				this.EnterCommand.RaiseCanExecuteChanged();
			}
		}

		public IMvxCommand EnterCommand { get; private set; }

		public bool CanEnter
		{
			get
			{			
				// Only the user name is required; Password has no effect on this.
				return !string.IsNullOrEmpty(this.UserName);
			}
		}
		
		public IMvxCommand DisconnectCommand { get; private set; }

		public string HelpLink
		{
			get
			{
				return this.Contact.HelpLink;
			}
		}

		public string HelpLinkDescription
		{
			get
			{
				return this.Contact.HelpLinkDescription;
			}
		}

		public bool HasMDMConfiguration
		{
			get
			{
				return Mvx.Resolve<IMdmConfigurationManagerService>().GetMdmConfigurationOrNull() != null;
			}
		}

		public string InstallationName
		{
			get
			{
				return this.Contact.InstallationName;
			}
		}

		public FlowServerContact Contact
		{
			get
			{
				return this.App.State.ServerContact;
			}
		}

		private void Enter(bool openId)
		{
			var openIdAuthInfo = JsonConvert.SerializeObject(this.openIdAuthenticationInfo);

			// Bundle values are strings, so openId arrives as "True" or "False".
			this.ShowViewModel<ExternalCredentialsViewModel>(new MvxBundle(new Dictionary<string, string> { { "USER_NAME", this.UserName }, { "USE_OPEN_ID", openId.ToString() }, { "SERIALIZED_AUTH_INFO", openIdAuthInfo } }));
		}

		/// <summary>
		/// With azure true, a new session is started from UserName, the collected external
		/// credentials and the access token. With azure false, a session is restored from
		/// sittingKey. Both paths then save state and navigate home.
		/// </summary>
		private async Task EnterPreAuthenticated(bool azure, string token = null, string sittingKey = null)
		{
			try
			{
				// Exceptions inside the WaitFor lambdas are captured here and rethrown after the
				// await. FlowClientUserMessageException is caught by the outer handler; any other
				// type propagates to the caller.
				Exception exc = null;

				List<SharedExternalCredential> credentials = new List<SharedExternalCredential>();

				if (azure)
				{				
					var requiredExternalCredentials = await Mvx.Resolve<IProgressService>().WaitFor(() =>
					{
						try
						{
							return this.Contact.GetRequiredExternalCredentials(this.UserName);
						}
						catch (Exception e)
						{
							exc = e;
							return null;
						}
					});

					if (exc != null)
					{
						throw exc;
					}

					var credentialsList = new List<SharedExternalCredential>();
					credentialsList.AddRange(requiredExternalCredentials.ExternalCredentials);

					if (credentialsList.Any())
					{
						credentials = (await Mvx.Resolve<IExternalCredentialsService>().EnterExternalCredentials(credentialsList)).ToList();

						// An empty result from credential entry counts as a cancel: CanEnter is
						// re-raised and no session is started.
						if (!credentials.Any())
						{
							this.RaisePropertyChanged("CanEnter");
							return;
						}
					}				
				}

				var runtimeSession = await Mvx.Resolve<IProgressService>().WaitFor(() =>
				{
					try
					{
						FlowSession session = null;

						if (azure)
						{
							session = this.Contact.StartSession(this.UserName, null, credentials, token);
						}
						else
						{
							session = this.Contact.RestoreSession(sittingKey);
						}

						// Marks a non-OpenID login; LoginWithOpenId sets this key to true on older
						// servers.
						Mvx.Resolve<ISharedPreferencesService>().PutSharedBool("LoggedInWithOpenId", false);
						
						return new RuntimeSession(session);
					}
					catch (FlowClientUserMessageException userException)
					{
						exc = userException;
						return null;
					}
					catch (Exception e)
					{
						exc = e;
						return null;
					}
				});

				if (exc != null)
				{
					throw exc;
				}

				// Sign-in continues after this warning is dismissed.
				if (!runtimeSession.FlowSession.SharedSession.AdSynced)
				{
					await Mvx.Resolve<IDialogService>().ShowDialog(this.Translations.AdSyncWarning, this.Translations.UserNotAdSynced, this.Translations.OK);
				}
							
				// Stored so the constructor can prefill UserName next time.
				Mvx.Resolve<ISharedPreferencesService>().PutSharedString(this.LastUserNameKey, this.UserName);
				this.App.SaveState(runtimeSession);
				this.App.SaveServerAddress(new ServerDropDownViewModel() {ServerName=this.Contact.InstallationName, Url=this.Contact.FlowClient.ServerAddress});
				// History is cleared before HomeViewModel is shown, in the same order as
				// Disconnect and StartSessionWithOpenId.
				this.ChangePresentation(new Helpers.ClearHistoryPresentationHint());
				this.ShowViewModel<HomeViewModel>();
			}
			catch (FlowClientUserMessageException userException)
			{
				Mvx.Resolve<IErrorService>().ShowUserMessageException(userException, false);
			}
		}

		/// <summary>
		/// Bound to EnterADAuthenticatedCommand; it only restores a session from the given sitting
		/// key.
		/// </summary>
		private async Task EnterADAuthenticated(string sittingKey)
		{
			await this.EnterPreAuthenticated(false, null, sittingKey);
		}
		
		private string GetLastUserName()
		{
			return Mvx.Resolve<ISharedPreferencesService>().GetSharedString(this.LastUserNameKey);
		}

		private void Disconnect()
		{
			// Saving the empty state discards the current session and contact before the
			// unconnected screen is shown.
			this.App.SaveState(RuntimeClientState.Empty);
			this.ChangePresentation(new ClearHistoryPresentationHint());
			this.ShowViewModel<UnconnectedViewModel>();
		}

		private void InitializeCommands()
		{
			// Each CanExecute predicate is evaluated at call time. Enter needs a user name, OpenID
			// needs a server configuration, and the Azure command needs ShouldUseOldAzureADLogin.
			this.EnterCommand = new MvxCommand(() => { this.Enter(false); }, () => { return this.CanEnter; });
			this.LoginWithOpenIdCommand = new AsyncCommand(this.LoginWithOpenId, () => { return this.HasOpenIdConfiguration; });
			this.DisconnectCommand = new MvxCommand(() => { this.Disconnect(); });

			this.EnterADAuthenticatedCommand = new AsyncCommand<string>(this.EnterADAuthenticated);
			this.EnterAzureADAuthenticatedCommand = new AsyncCommand(this.AuthenticateWithAzure, () => { return this.ShouldUseOldAzureADLogin; });
		}

		public IMvxCommand LoginWithOpenIdCommand { get; set; }

		public IMvxCommand EnterADAuthenticatedCommand { get; private set; }
		public IMvxCommand EnterAzureADAuthenticatedCommand { get; private set; }

		private async Task AuthenticateWithAzure()
		{
			try
			{
				// Decides whether the domain is kept in the login name; its negation is also
				// passed into the configuration below.
				var enableDomainFromLogin = this.Contact.ServerInfo.AzureIncludeDomain;

				// The authority is the Microsoft login endpoint for the contact's tenant, and the
				// flow is Implicit. The remaining literals are interpreted by the
				// SharedUltimateOpenIdConfiguration constructor.
				var ultimateOpenIdConfiguration = new SharedUltimateOpenIdConfiguration(
					"https://login.microsoftonline.com/" + this.Contact.AzureTenant,
					this.Contact.ServerInfo.AzureClientId,
					"openid email profile id_token user.read",
					AuthenticationFlow.Implicit,
					true,
					true,
					true,
					true,
					"email",
					true,
					!enableDomainFromLogin,
					true,
					string.Empty,
					300);

				var authResult = await Mvx.Resolve<IOpenIdAuthenticationService>().Authenticate(ultimateOpenIdConfiguration, true);

				// Turns the returned email into the login name according to AzureIncludeDomain.
				var actualUserName = authResult.Email.GetSchemedUserLogin(enableDomainFromLogin);

				// Assigned before EnterPreAuthenticated, which reads UserName both for the
				// credential lookup and for StartSession.
				this.UserName = actualUserName;

				await this.EnterPreAuthenticated(true, authResult.AccessToken, null);

				this.EnterADAuthenticatedCommand.RaiseCanExecuteChanged();
			}
			catch (OpenIdException ex)
			{
				// Only OpenIdException is handled here. Errors from EnterPreAuthenticated other
				// than FlowClientUserMessageException propagate out of the command.
				Mvx.Resolve<IErrorService>().ShowUserError(ex.Message, true);
			}
		}

		public bool ShouldUseOldAzureADLogin
		{
			get
			{
				// Only use old login-method for server-versions 6.0 to 6.11.
				return !this.Contact.HasOpenIdConfiguration && 
				       !string.IsNullOrEmpty(this.Contact.AzureClientId) && 
				       !string.IsNullOrEmpty(this.Contact.AzureTenant) && 
				       this.Contact.ServerInfo.NcAssemblyVersion.Major == 6 && 
				       this.Contact.ServerInfo.NcAssemblyVersion.Minor <= 11;
			}
		}

		private async Task LoginWithOpenId()
		{
			var openIdAuthenticationService = Mvx.Resolve<IOpenIdAuthenticationService>();
		
			// The complement of the version test in ShouldUseOldAzureADLogin: 6.12 gives true, 7.0
			// gives true, 6.11 gives false.
			var hasOpenIdLoginUpgrade = this.Contact.ServerInfo.NcAssemblyVersion.Major > 6 || (this.Contact.ServerInfo.NcAssemblyVersion.Major == 6 && this.Contact.ServerInfo.NcAssemblyVersion.Minor > 11);

			try
			{
				this.openIdAuthenticationInfo = await openIdAuthenticationService.Authenticate(this.Contact.OpenIdConfiguration, false);
			}
			catch (Exception e)
			{
				// Any authentication failure is shown in a dialog titled OpenID on the main
				// thread. The method then returns without touching the session.
				this.InvokeOnMainThread(async () =>
				{
					await Mvx.Resolve<IDialogService>().ShowDialog("OpenID", e.Message, this.Translations.OK);
				});

				return;
			}
			
			if (hasOpenIdLoginUpgrade)
			{
				// On newer servers, the OpenID email becomes the user name and login moves to the
				// credentials screen with openId set to true.
				this.EnterWithCredentials();
			}
			else
			{
				// On older servers, the identity token starts a session directly. The flag below
				// is written after this returns, even when no session was created.
				await this.StartSessionWithOpenId();

				Mvx.Resolve<ISharedPreferencesService>().PutSharedBool("LoggedInWithOpenId", true);
			}
		}

		private void EnterWithCredentials()
		{			
			// IdToken is only exposed as a property; Enter passes the whole serialized auth info
			// rather than this value.
			this.UserName = this.openIdAuthenticationInfo.Email;
			this.IdToken = this.openIdAuthenticationInfo.IdentityToken;

			this.Enter(true);
		}

		private async Task StartSessionWithOpenId()
		{
			var runtimeSession = await Mvx.Resolve<IProgressService>().WaitFor(() =>
			{
				try
				{
					// A FlowClientUserMessageException is shown to the user and yields null. A
					// user-level SessionException yields null silently; any other level is
					// rethrown and surfaces from the await.
					return new RuntimeSession(this.Contact.StartSessionWithOpenId(this.openIdAuthenticationInfo.IdentityToken));
				}
				catch (FlowClientUserMessageException userException)
				{
					this.InvokeOnMainThread(() =>
					{
						Mvx.Resolve<IErrorService>().ShowUserMessageException(userException, showAsToast: false);
					});

					return null;
				}
				catch (SessionException e)
				{
					if (e.Level == SessionExceptionLevel.User)
					{
						return null;
					}
					else
					{
						throw;
					}
				}
			});

			// A null session means the failure was already reported or ignored, so nothing is
			// saved and no navigation happens.
			if (runtimeSession != null)
			{
				// The OpenID info is attached to the session before the state is saved.
				runtimeSession.FlowSession.SetOpenIdAuthenticationInfo(this.openIdAuthenticationInfo);
				this.App.SaveState(runtimeSession);
				this.App.SaveServerAddress(new ServerDropDownViewModel() {ServerName=this.Contact.InstallationName, Url=this.Contact.FlowClient.ServerAddress});
				this.ChangePresentation(new Helpers.ClearHistoryPresentationHint());
				this.ShowViewModel<HomeViewModel>();
			}
		}
	}
}
