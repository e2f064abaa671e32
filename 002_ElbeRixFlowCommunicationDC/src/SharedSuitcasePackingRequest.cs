/*
 * Asks for one suitcase to be packed, passing extra external credentials and a flag saying whether
 * SQLite tables are allowed.
 */
using ElbeRix.Flow.Communication.DC.Authentication;
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedSuitcasePackingRequest
	{
		public Guid SuitcaseIdentifier { get; set; }

		public List<SharedExternalCredential> AdditionalCredentials { get; set; }

		public bool AllowSQLiteTables { get; set; }
	}
}
