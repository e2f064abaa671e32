// Stand-in for the maker's strings: the client's texts, read from the server's translations XML.
using System.Runtime.CompilerServices;

namespace ElbeRix.Flow.Strings
{
	/// <summary>
	/// The XML holds one Language element per language (attribute Code), each with Text elements
	/// (attribute Key). A key missing in the language comes from the first language, then is the
	/// key itself.
	/// </summary>
	public class Translations
	{
		readonly Dictionary<string, string> texts = new Dictionary<string, string>();

		public Translations(XDocument xDocument, string languageCode)
		{
			var languages = xDocument.Root.Elements("Language").ToList();
			foreach (var language in new[] { languages.FirstOrDefault(), languages.FirstOrDefault(l => (string)l.Attribute("Code") == languageCode) })
				foreach (var text in language?.Elements("Text") ?? Enumerable.Empty<XElement>())
					texts[(string)text.Attribute("Key")] = text.Value;
		}

		string Text([CallerMemberName] string key = null)
		{
			return texts.TryGetValue(key, out var text) ? text : key;
		}

		public string GetInactiveSitting() => Text("InactiveSitting");

		public string About => Text();
		public string ActiveServer => Text();
		public string AdSyncWarning => Text();
		public string AddRow => Text();
		public string AskForHelp => Text();
		public string AutoReloadDisabled => Text();
		public string AutomaticLoadingInactive => Text();
		public string Back => Text();
		public string Big => Text();
		public string Calendar => Text();
		public string Camera => Text();
		public string Cancel => Text();
		public string Client => Text();
		public string Close => Text();
		public string ConfirmDeleteRow => Text();
		public string ConfirmLanguageChange => Text();
		public string ConfirmLogout => Text();
		public string CouldNotDownload => Text();
		public string Date => Text();
		public string DaysAgo => Text();
		public string Delete => Text();
		public string DeleteOfflineTransactionHeader => Text();
		public string DeleteOfflineTransactionMessage => Text();
		public string DeleteRow => Text();
		public string DeselectAll => Text();
		public string Details => Text();
		public string DeviceSettings => Text();
		public string Disconnect => Text();
		public string DoYouWantToDelete => Text();
		public string Done => Text();
		public string EnableAutoReload => Text();
		public string ErrorSavingLanguage => Text();
		public string ErrorSeeDetails => Text();
		public string ExitWorkflow => Text();
		public string Favs => Text();
		public string Flow6Login => Text();
		public string From => Text();
		public string Help => Text();
		public string HelpRequestCancelled => Text();
		public string HelpRequestInProgress => Text();
		public string HelpRequestPlaceholder => Text();
		public string HelpRequestRetriedWithErrors => Text();
		public string HelpRequestSentBackStatus => Text();
		public string HelpRequestWaitingForResponse => Text();
		public string Hide => Text();
		public string History => Text();
		public string InvalidNumber => Text();
		public string KeyboardCompatibility => Text();
		public string KeyboardCompatibilityDesc => Text();
		public string Language => Text();
		public string LanguageSettings => Text();
		public string LogIn => Text();
		public string LogOutAndIn => Text();
		public string Login => Text();
		public string LoginDomain => Text();
		public string LoginFlowUser => Text();
		public string Logout => Text();
		public string MicrosoftAzureAD => Text();
		public string MicrosoftDomainAccount => Text();
		public string MoreRows => Text();
		public string MoreThanOneRowForValue => Text();
		public string Next => Text();
		public string No => Text();
		public string NoDataToShow => Text();
		public string NoItemSelected => Text();
		public string NoMatchingKey => Text();
		public string NoMatchingRowFound => Text();
		public string OK => Text();
		public string Of => Text();
		public string OfflineAutoReloadQuestionDescription => Text();
		public string OfflineData => Text();
		public string OfflineDataExpired => Text();
		public string OfflineDataExpiredDescrition => Text();
		public string OfflineDataInUse => Text();
		public string OfflineDataWillBeRemoved => Text();
		public string OfflineWorkflows => Text();
		public string OpenInImageApp => Text();
		public string OpenSettings => Text();
		public string Or => Text();
		public string OrLowerCase => Text();
		public string Password => Text();
		public string PendingTasksCompleted => Text();
		public string PleaseSync => Text();
		public string PlusNew => Text();
		public string Prio => Text();
		public string PromptOfflineDataRefresh => Text();
		public string PromptOfflineDataRefreshShort => Text();
		public string Quit => Text();
		public string QuitWorkflow => Text();
		public string Refresh => Text();
		public string ReloadMenu => Text();
		public string Remove => Text();
		public string RemoveExecution => Text();
		public string RemoveSubtaskItem => Text();
		public string Response => Text();
		public string RowSelectedPostFix => Text();
		public string SelectAll => Text();
		public string SelectionHint => Text();
		public string Sent => Text();
		public string Settings => Text();
		public string ShouldUpdateAutomatically => Text();
		public string ShouldUpdateAutomaticallyShort => Text();
		public string Show => Text();
		public string SizeActualSize => Text();
		public string SizeLarge => Text();
		public string SizeMedium => Text();
		public string SizeSmall => Text();
		public string Small => Text();
		public string SystemCredentials => Text();
		public string TakeBackSitting => Text();
		public string Today => Text();
		public string TryAgain => Text();
		public string UpploadNew => Text();
		public string UseFrontCameraIfAvailable => Text();
		public string User => Text();
		public string UserDefinedSize => Text();
		public string UserId => Text();
		public string UserNotAdSynced => Text();
		public string UserStepSouvenir => Text();
		public string Version => Text();
		public string Waiting => Text();
		public string WaitingForUsers => Text();
		public string WorfkowsIsInProgress => Text();
		public string WorkflowSettings => Text();
		public string Workflows => Text();
		public string Working => Text();
		public string Yes => Text();
		public string Yesterday => Text();
	}
}
