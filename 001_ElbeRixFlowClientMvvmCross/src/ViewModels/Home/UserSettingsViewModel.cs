using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.Persistence;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Strings;
using ElbeRix.Framework;
using ElbeRix.Flow.Communication.DC;
using ElbeRix.Flow.Communication.DC.Administration;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Home
{
	/// <summary>
	/// Defines the ViewModel for the UserSettingsScreen();
	/// </summary>
	public class UserSettingsViewModel : ViewModelBase
	{
		public const string NetworkCloseHeaderKey = "NetworkCloseHeaderKey";
		public const string ErrorVibrationKey = "ErrorVibrationKey";
		public const string ErrorSoundKey = "ErrorSoundKey";
		public const string KeyboardCompatibilityKey = "KeyboardCompatibility";
		public const string ShouldUpdateAutomaticallyKey = "ShouldUpdateAutomatically";
		private const string PromptOfflineDataRefreshKey = "PromptMeIfOfflineDataNeedsRefresh";

		#region Private Members
		private readonly IList<SharedLanguage> _languages;
		private static string LANGUAGE_CODE_KEY = "LANGUAGE_CODE";
		private List<string> _languageCodes;
		private string _currentLanguage;
		private string _languageBeforeChange;
		private readonly ISharedPreferencesService _sharedPrefService;
		private bool _shouldUpdateAutomatically;
		private bool _promptOfflineDataRefresh;
		private bool _useFrontCameraIfAvailable;
		private bool _keyboardCompatibility;
		private bool _networkCloseHeader;
        private bool _errorSound;
        private bool _errorVibration;
		#endregion

		public bool HasOfflineWorkflows { get { return App.State.RuntimeSession.Menus.HasOfflineWorkflows; } }
		
		/// <summary>
		/// Gets the server contact.
		/// </summary>
		/// <value>The contact.</value>
		public FlowServerContact Contact
		{
			get { return App.State.ServerContact; }
		}
			
		/// <summary>
		/// Gets the translations.
		/// </summary>
		/// <value>The translations.</value>
		public Translations Translations
		{
			get { return App.State.Session.Translations; }
		}
		
		/// <summary>
		/// Commands are created first because the CurrentLanguage assignment below can execute
		/// LanguageChangedCommand; if it were null at that point the constructor would throw.
		/// </summary>
		public UserSettingsViewModel()
		{
			//Initialize the commands
			InitializeCommands();
			_sharedPrefService = Mvx.Resolve<ISharedPreferencesService> ();
			_languages = Contact.Languages.ToList ();

			var currentLanguageCode = App.State.Session.LanguageCode;
			LanguageCodes = _languages.Select (l => l.Name).ToList ();

			// A stored language name means a change was confirmed but is not active yet, so the
			// picker shows that pending choice rather than the session language.
			var lang = _sharedPrefService.GetSharedString (LANGUAGE_CODE_KEY);
			if(String.IsNullOrWhiteSpace(lang))
			{
				// The picker needs at least one language. With none, the session language has
				// nothing to match and there is no fallback, so construction fails.
				if (_languages.Any ())
				{
					var currentLanguage = _languages.FirstOrDefault (lan => lan.Code == currentLanguageCode);
					// If the session code matches no listed language, the first listed language is
					// shown instead.
					CurrentLanguage = currentLanguage != null ? currentLanguage.Name : _languages.First ().Name;
				}
				else
				{
					throw new ProgrammerSanityException ("This should never happen!");
				}
			}
			else
			{
				// Here the backing field is still empty, so this assignment sets the picker
				// without opening the confirm dialog.
				CurrentLanguage = lang;
			}

			// The second argument is the value used when the key has never been written. Only the
			// front camera and the error sound and vibration start switched off.
			ShouldUpdateAutomatically = _sharedPrefService.GetSharedBool (ShouldUpdateAutomaticallyKey, true);
			PromptOfflineDataRefresh = _sharedPrefService.GetSharedBool (PromptOfflineDataRefreshKey, true);
			KeyboardCompatibility = _sharedPrefService.GetSharedBool (KeyboardCompatibilityKey, true);
			// This key is written as a literal, not a named constant, so it must stay identical to
			// the one in the UseFrontCameraIfAvailable setter.
			UseFrontCameraIfAvailable = _sharedPrefService.GetSharedBool ("USE_FRONT_CAMERA_IF_AVAILABLE", false);
			NetworkCloseHeader = _sharedPrefService.GetSharedBool (NetworkCloseHeaderKey, true);
            ErrorVibration = _sharedPrefService.GetSharedBool(ErrorVibrationKey, false);
            ErrorSound = _sharedPrefService.GetSharedBool(ErrorSoundKey, false);
		}
		
		#region Properties
		public string SettingsText
		{
			get { return Translations.Settings;	}
		}

        public string WorkflowSettingsText
        {
            get { return Translations.WorkflowSettings; }
        }

		public string LanguageText
		{
			get { return Translations.Language; }
		}

		public string LanguageSettingsText
		{
			get { return Translations.LanguageSettings; }
		}

		public string AutomaticLoadingInactiveText
		{
			get { return Translations.AutomaticLoadingInactive; }
		}

        public string ShouldUpdateAutomaticallyShortText
		{
			get { return Translations.ShouldUpdateAutomaticallyShort; }
		}

		public string ShouldUpdateAutomaticallyText
		{
			get { return Translations.ShouldUpdateAutomatically; }
		}

		public string PromptOfflineDataRefreshShortText
		{
			get { return Translations.PromptOfflineDataRefreshShort; }
		}

		public string PromptOfflineDataRefreshText
		{
			get { return Translations.PromptOfflineDataRefresh; }
		}

		public string DeviceSettingsText
		{
			get { return Translations.DeviceSettings; }
		}

		public string KeyboardCompatibilityText
		{
			get { return Translations.KeyboardCompatibility; }
		}
		
		public string KeyboardCompatibilityDescText
		{
			get { return Translations.KeyboardCompatibilityDesc; }
		}

		public string CameraSettingsText 
		{
			get { return Translations.Camera; }
		}

		public string UseFrontCameraIfAvailableText
		{
			get { return Translations.UseFrontCameraIfAvailable; }
		}

		public string NetworkSettingsText
		{
			get { return "Network Settings"; }
		}

		public string NetworkCloseHeaderText
		{
			get { return "Close header (keep-alive)"; }
		}

		public string NetworkCloseHeaderDesc
		{
			get { return "Disable keep alive connection towards server (preferable disabled)"; }
		}

        public string ErrorSettingText
        {
            get { return "Error sound & vibration"; }
        }

        public string ErrorSoundText
        {
            get { return "Error sound"; }
        }

        public string ErrorSoundDesc
        {
            get { return "Play an error sound when an error dialog popups or something goes wrong"; }
        }

        public string ErrorVibrationText
        {
            get { return "Error vibration"; }
        }

        public string ErrorVibrationDesc
        {
            get { return "Vibrate device when an error dialog popups or something goes wrong, if device has a vibrator"; }
        }

		/// <summary>
		/// Gets or sets a value indicating whether this instance should update automatically.
		/// </summary>
		/// <value><c>true</c> if should update automatically; otherwise, <c>false</c>.</value>
		public bool ShouldUpdateAutomatically
		{
			get { return _shouldUpdateAutomatically; }
			set 
			{
				// Storage is written only on a real change, so the constructor's first assignment
				// does not store defaults that were never chosen. None of these toggles raise
				// property-changed.
				if(_shouldUpdateAutomatically != value)
				{
					_shouldUpdateAutomatically = value;
					_sharedPrefService.PutSharedBool(ShouldUpdateAutomaticallyKey, value);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this instance should prompt when refreshing offline data.
		/// </summary>
		/// <value><c>true</c> if should prompt offline data refresh; otherwise, <c>false</c>.</value>
		public bool PromptOfflineDataRefresh
		{
			get { return _promptOfflineDataRefresh; }
			set 
			{
				if(_promptOfflineDataRefresh != value)
				{
					_promptOfflineDataRefresh = value;
					_sharedPrefService.PutSharedBool(PromptOfflineDataRefreshKey, value);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this instance should use front camera if available.
		/// </summary>
		/// <value><c>true</c> if should prompt use front camera if available; otherwise, <c>false</c>.</value>
		public bool UseFrontCameraIfAvailable
		{
			get { return _useFrontCameraIfAvailable; }
			set 
			{
				if(_useFrontCameraIfAvailable != value)
				{
					_useFrontCameraIfAvailable = value;
					_sharedPrefService.PutSharedBool("USE_FRONT_CAMERA_IF_AVAILABLE", value);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance keyboard compatibility should be used.
		/// </summary>
		/// <value><c>true</c> if keyboard compatibility should be use; otherwise, <c>false</c>.</value>
		public bool KeyboardCompatibility
		{
			get { return _keyboardCompatibility; }
			set 
			{
				if(_keyboardCompatibility != value)
				{
					_keyboardCompatibility = value;
					_sharedPrefService.PutSharedBool(KeyboardCompatibilityKey, value);
				}
			}
		}

		public bool NetworkCloseHeader
		{
			get { return _networkCloseHeader; }
			set 
			{
				if(_networkCloseHeader != value)
				{
					_networkCloseHeader = value;
					_sharedPrefService.PutSharedBool(NetworkCloseHeaderKey, value);
				}
			}
		}

        public bool ErrorSound
        {
            get { return _errorSound; }
            set
            {
                if (_errorSound != value)
                {
                    _errorSound = value;
                    _sharedPrefService.PutSharedBool(ErrorSoundKey, value);
                }
            }
        }

        public bool ErrorVibration
        {
            get { return _errorVibration; }
            set
            {
                if (_errorVibration != value)
                {
                    _errorVibration = value;
                    _sharedPrefService.PutSharedBool(ErrorVibrationKey, value);
                }
            }
        }

		/// <summary>
		/// Gets or sets the language codes.
		/// </summary>
		/// <value>The language IDs.</value>
		public List<string> LanguageCodes
		{
			get { return _languageCodes; }
			set
			{ 
				_languageCodes = value;
				RaisePropertyChanged (() => LanguageCodes);
				// PendingLanguageChange depends on stored state and has no backing field, so it is
				// re-raised whenever the list changes.
				RaisePropertyChanged (() => PendingLanguageChange);
			}
		}

		/// <summary>
		/// Returns false if there are no pending language changes.
		/// </summary>
		public bool PendingLanguageChange
		{
			get
			{
				var lang = this._sharedPrefService.GetSharedString (LANGUAGE_CODE_KEY);
				if(String.IsNullOrWhiteSpace(lang))
				{
					return false;
				}
				// A session language that the server does not list matches no stored name.
				else if(string.Equals(_languages.FirstOrDefault (lan => lan.Code == App.State.Session.LanguageCode)?.Name, lang))
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Occurs when current language changes.
		/// Used for the picker.
		/// </summary>
		public string CurrentLanguage
		{
			get{ return _currentLanguage; }
			set 
			{
				// The dialog fires only when an existing selection is replaced by a different
				// value. The first assignment, from empty, and reselecting the same name stay
				// silent.
				var notifyChange = !String.IsNullOrWhiteSpace (_currentLanguage) && !string.Equals(_currentLanguage, value);
				// The field is updated before the command runs because SaveLanguageCode reads
				// _currentLanguage to find the new code; a declined change goes back to the old one.
				_languageBeforeChange = _currentLanguage;
				_currentLanguage = value; 
				if(notifyChange)
				{
					LanguageChangedCommand.Execute ();
				}
			}
		}

		public IMvxCommand LanguageChangedCommand { get; private set; }

		public IMvxCommand CloseSettingsCommand { get; private set; }

		#endregion

		#region Methods
		private void InitializeCommands ()
		{
			LanguageChangedCommand = new AsyncCommand (ChangeLanguageCode, () => true);
			CloseSettingsCommand = new MvxCommand (() => Close(this));
		}

		/// <summary>
		/// Any failure while confirming or saving is shown as a user message and is not rethrown.
		/// If the user declines, the picker goes back to the language it showed before.
		/// </summary>
		private async Task ChangeLanguageCode()
		{
			var translations = App.Instance.State.Session.Translations;
			try
			{
				await SaveLanguageCode (translations);
			}
			catch (Exception ex)
			{
				await ShowError (translations, ex);
			}
		}

		private static Task ShowError (Translations translations, Exception ex)
		{
			// The error dialog is raised from a thread-pool task, so IErrorService must be
			// callable off the UI thread.
			return Task.Run (() => 
				Mvx.Resolve<IErrorService> ().ShowUserMessageException (
					new FlowClientUserMessageException (translations.ErrorSavingLanguage, ex)));
		}

		private async Task SaveLanguageCode (Translations translations)
		{			
			var confirmLanguageChange = await Mvx.Resolve<IDialogService> ().ShowDialog (
				translations.ConfirmLanguageChange, 
				translations.LogOutAndIn, 
				translations.Yes, 
				translations.No);

			if(confirmLanguageChange)
			{
				// This lookup assumes language names are unique. Two entries with the same name
				// make Single throw, and that error reaches ShowError.
				var newLanguageCode = _languages.Single (lan => lan.Name == _currentLanguage).Code;

				// The session options are sent before the name is stored. If sending fails, the
				// preference stays as it was and no pending change is recorded.
				await Task.Run (() => 
				{
					App.State.RuntimeSession.SetUserOptions(new SharedUserOptions
					{ 
						LanguageCode = newLanguageCode 
					});
				});

				// The name stays in storage after this. The confirm text says it takes effect
				// after logging out and back in, and PendingLanguageChange reports true until the
				// session language matches it.
				_sharedPrefService.PutSharedString (LANGUAGE_CODE_KEY, _currentLanguage);
				RaisePropertyChanged (() => this.PendingLanguageChange);
			}
			else
			{
				_currentLanguage = _languageBeforeChange;
				RaisePropertyChanged (() => CurrentLanguage);
			}
		}
		#endregion
	}
}
