/*
 * State of a signed-in session: session and sitting keys, login, full name, culture and language
 * code, access level, and the public and AdSynced flags. It also holds the user's roles, role
 * trees, custom properties, user options, system users and public user information. Roles, role
 * trees and custom properties appear twice, once as a Guid-keyed dictionary of lists and once as a
 * single list, and nothing here keeps the two forms in step. All members are plain settable
 * properties with no defaults, so any collection may be null.
 */
using ElbeRix.Flow.Communication.DC.Administration;
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedSession
	{
		public Guid SessionKey { get; set; }
		public Guid SittingKey { get; set; }
		public string Login { get; set; }
		public string UserFullName { get; set; }
		public string Culture { get; set; }
		public string LanguageCode { get; set; }

		public Dictionary<Guid, List<SharedCustomProperty>> AllGlobalCustomProperties { get; set; }

		public Dictionary<Guid, List<SharedCustomUserProperty>> AllUserCustomProperties { get; set; }

		public List<SharedPublicUserInformation> PublicUserInformation { get; set; }

		public SharedUserOptions UserOptions { get; set; }

		public List<SharedSystemUser> SystemUsers { get; set; }

		public bool IsPublic { get; set; }

		public SharedAccessLevel AccessLevel { get; set; }

		public bool AdSynced { get; set; }

		public Dictionary<Guid, List<SharedRoleTree>> AllRoleTrees { get; set; }
		public List<string> AllUserRoles { get; set; }

		public List<SharedRoleTree> RoleTrees { get; set; }

		public List<string> Roles { get; set; }

		public List<SharedCustomProperty> CustomProperties { get; set; }

		public List<SharedCustomUserProperty> CustomUserProperties { get; set; }
	}

}
