/*
 * States which credentials are needed: whether a flow password is required, and which external
 * credentials.
 */
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC.Authentication
{
	public class SharedRequiredCredentialCollection
	{
		public bool FlowPasswordRequired { get; set; }
		public IEnumerable<SharedExternalCredential> ExternalCredentials { get; set; }
	}

}
