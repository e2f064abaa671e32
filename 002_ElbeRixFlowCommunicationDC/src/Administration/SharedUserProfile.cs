/*
 * Describes a user account: login, name, access level, group, type, sync source, password hash,
 * language and culture, email, directory sync and authentication flags, and login history with
 * version id and creation date.
 */
using System;

namespace ElbeRix.Flow.Communication.DC.Administration
{
	public class SharedUserProfile
	{
		/// <summary>
		/// Leaves every property at its default, with null strings and zero counts.
		/// </summary>
		public SharedUserProfile()
		{
		}

		/// <summary>
		/// Sets only Login; the rest stay default.
		/// </summary>
		public SharedUserProfile(string login)
		{
			this.Login = login;
		}
		/// <summary>
		/// Parameter order differs from property order: sharedSyncSource follows type and
		/// adAuthenticate precedes versionIdentifier; every value is stored as given without
		/// checks.
		/// </summary>
		public SharedUserProfile(string login, string fullName, bool active, SharedAccessLevel accessLevel, string group, SharedUserType type, SharedSyncSource sharedSyncSource, string passwordHash, string language, string culture, string email, bool adSynced, bool adAuthenticate, Guid versionIdentifier, DateTime creationDate, DateTime lastLogin, int numberOfLogins)
		{
			Login = login;
			FullName = fullName;
			Active = active;
			AccessLevel = accessLevel;
			Group = group;
			Type = type;
			PasswordHash = passwordHash;
			Language = language;
			Culture = culture;
			Email = email;
			AdSynced = adSynced;
			SyncSource = sharedSyncSource;
			AdAuthenticate = adAuthenticate;
			VersionIdentifier = versionIdentifier;
			CreationDate = creationDate;
			LastLogin = lastLogin;
			NumberOfLogins = numberOfLogins;
		}

		public string Login { get; set; }
		public string FullName { get; set; }
		public bool Active { get; set; }
		public SharedAccessLevel AccessLevel { get; set; }
		public string Group { get; set; }
		public SharedUserType Type { get; set; }
		public SharedSyncSource SyncSource { get; set; }	
		public string PasswordHash { get; set; }
		public string Language { get; set; }
		public string Culture { get; set; }
		public string Email { get; set; }
		public bool AdSynced { get; set; }
        public Guid VersionIdentifier { get; set; }
		public DateTime CreationDate { get; set; }
		public DateTime LastLogin { get; set; }
		public int NumberOfLogins { get; set; }
		public bool AdAuthenticate { get; set; }
		
	}
}
