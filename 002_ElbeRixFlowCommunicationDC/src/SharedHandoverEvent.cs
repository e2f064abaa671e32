/*
 * Records a handover in a named workflow: when it happened, who handed over, the recipients, and
 * the variables as name-value pairs.
 */
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedHandoverEvent
	{
		public string WorkflowName { get; set; }
		public DateTime TimeStamp { get; set; }
		public string HandoverUser { get; set; }
		public List<string> Recipients { get; set; }
		public IEnumerable<KeyValuePair<string, string>> Variables { get; set; }
	}
}
