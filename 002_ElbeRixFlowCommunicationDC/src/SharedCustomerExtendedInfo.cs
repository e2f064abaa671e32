/*
 * Extra customer details: an identifier, the organisation name, a flag for extended write access,
 * and process tags as string pairs.
 */
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedCustomerExtendedInfo
	{
		public bool AllowExtendedWriteAccess { get; set; }
		public string CustomerIdentifier { get; set; }

		public string CustomerOrganisationName { get; set; }

		public List<KeyValuePair<string, string>> ProcessTags { get; set; }
	}
}
