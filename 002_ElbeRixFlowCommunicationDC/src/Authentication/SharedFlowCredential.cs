/*
 * Carries the credentials sent to a flow: external credentials, a flow password and a bearer
 * token.
 */
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC.Authentication
{
	public class SharedFlowCredential
	{
		public IEnumerable<SharedExternalCredential> ExternalCredentialInfos { get; set; }
		public string FlowPassword { get; set; }
        public string BearerToken { get; set; }
	}
}
