/*
 * Defines an inbox by identifier, icon, color index, multilingual title and description, and the
 * list of sieves that pick workflows into it.
 */
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedInboxConfiguration
	{
		public Guid Identifier { get; set; }
		public string IconString { get; set; }
		public int ColorIndex { get; set; }
		public SharedMultilanguageString Title { get; set; }
		public SharedMultilanguageString Description { get; set; }
		public List<SharedInboxWorkflowSieve> Sieves { get; set; }
	}
}
