/*
 * Reports the license state: whether a license exists, its type, expiry text, and the domain,
 * machine and motherboard it is bound to. It also holds the serialized usage rights and usage
 * state, the key, and a map from connector species to display name.
 */
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC.Environment
{
	public class SharedLicenseInfo
	{
		public bool LicenseExists { get; set; }
		public string LicenseType { get; set; }
		public string ExpirationDateInfo { get; set; }
		public string DomainName { get; set; }
		public string MachineName { get; set; }
		public string MotherBoardId { get; set; }
		public string FlowServerUsageRightsSerialized { get; set; }
		public string FlowServerUsageStateSerialized { get; set; }
		public string LicenseKey { get; set; }
		public Dictionary<string, string> ConnectorSpeciesToDisplayName { get; set; }
	}
}
