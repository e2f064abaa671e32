/*
 * Handover message carrying a packed execution, a local-start flag and extra external credentials.
 * The constructor starts the credential list empty, so callers can add to it without a null check.
 */
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedHandover
	{
		public SharedHandover()
		{
			AdditionalCredentials = new List<Authentication.SharedExternalCredential>();
		}

		public bool AlreadyStartedLocally { get; set; }

		public List<Authentication.SharedExternalCredential> AdditionalCredentials { get; set; }

		public PackedContent DeliverableExecution { get; set; }
	}
}
