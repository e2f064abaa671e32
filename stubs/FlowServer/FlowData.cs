// Stand-in for the Flow server: the shape of its data file, flow-data.json.
using System;
using System.Collections.Generic;
using ElbeRix.Flow.Communication.DC;
using ElbeRix.Flow.Communication.DC.Administration;
using ElbeRix.Flow.Communication.DC.Administration.Branding;
using ElbeRix.Flow.Communication.DC.Authentication;
using Newtonsoft.Json.Linq;

namespace ElbeRix.Flow.Server
{
	class FlowData
	{
		/// <summary>Served as it is, with TranslationsXml built from Translations.</summary>
		public SharedServerInfo ServerInfo { get; set; }

		/// <summary>Language code, then text key, then text.</summary>
		public Dictionary<string, Dictionary<string, string>> Translations { get; set; }

		/// <summary>An AuthorityUrl starting with "/" is on this server.</summary>
		public LoginOptions LoginOptions { get; set; }

		/// <summary>How long an access token issued by the OpenID routes is accepted.</summary>
		public double AccessTokenMinutes { get; set; } = 60;

		public SharedTheme Theme { get; set; }

		public List<User> Users { get; set; }

		public List<Menu> Menus { get; set; }

		public List<Inbox> Inboxes { get; set; }

		public List<Execution> Executions { get; set; }

		public List<Suitcase> Suitcases { get; set; }

		/// <summary>Workflows whose finished results the server refuses.</summary>
		public List<Guid> FailingWorkflows { get; set; }

		/// <summary>PIN code to server address; an address starting with "/" is this server.</summary>
		public Dictionary<string, string> Pins { get; set; }

		/// <summary>Names of the icons served (as blank images of the size asked for).</summary>
		public List<string> Icons { get; set; }

		/// <summary>The workflow definitions, in the engine's format, served verbatim.</summary>
		public JArray Workflows { get; set; }
	}

	class LoginOptions
	{
		public bool SupportsUserNameAndPasswordLogin { get; set; }

		public SharedUltimateOpenIdConfiguration OpenIdConfiguration { get; set; }
	}

	class User
	{
		public string Login { get; set; }
		public string Password { get; set; }
		public string FullName { get; set; }
		public string Email { get; set; }
		public string LanguageCode { get; set; }

		/// <summary>Whether the user's account is synchronised with the directory (told at sign-in).</summary>
		public bool AdSynced { get; set; }

		/// <summary>The other systems the user signs in to, with the passwords they take.</summary>
		public List<SharedExternalCredential> ExternalCredentials { get; set; } = new List<SharedExternalCredential>();
	}

	/// <summary>Items and category items are workflow identities or inbox identifiers.</summary>
	class Menu
	{
		public Guid Identifier { get; set; }
		public string Title { get; set; }
		public List<Guid> Items { get; set; } = new List<Guid>();
		public List<Category> Categories { get; set; } = new List<Category>();
	}

	class Category
	{
		public string Title { get; set; }
		public List<Guid> Items { get; set; }
	}

	class Inbox
	{
		public Guid Identifier { get; set; }
		public string IconString { get; set; }
		public int ColorIndex { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }

		/// <summary>The workflows whose executions the inbox takes in.</summary>
		public List<Guid> Workflows { get; set; }
	}

	/// <summary>An execution waiting in the inboxes; State is a handed-over job's state, or none for a new one.</summary>
	class Execution
	{
		public Guid ExecutionIdentity { get; set; }
		public Guid WorkflowIdentity { get; set; }
		public string Title { get; set; }
		public string TaskName { get; set; }
		public DateTime CreationDate { get; set; }
		public string PeggedUser { get; set; }
		public bool IsImportant { get; set; }
		public bool IsStarred { get; set; }
		public string LastUser { get; set; }
		public DateTime? PickUpDate { get; set; }
		public string State { get; set; }
		public bool Done { get; set; }
	}

	class Suitcase
	{
		public Guid Identifier { get; set; }
		public string IconIdentifier { get; set; }
		public string Title { get; set; }

		/// <summary>How long a download stays fresh; 0 means at once expired.</summary>
		public double UpdateIntervalHours { get; set; }

		/// <summary>The workflows the package holds for offline use.</summary>
		public List<Guid> Workflows { get; set; }
	}
}
