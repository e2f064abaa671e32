/*
 * Event record from a workflow run: the workflow name, time stamp and start time, the executing
 * user, variable pairs, an optional process identity and a flag to suppress the system event.
 */
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedWorkflowEvent
	{
		public string WorkflowName { get; set; }

		public DateTime TimeStamp { get; set; }

		public string ExecutingUser { get; set; }

		public IEnumerable<KeyValuePair<string, string>> Variables { get; set; }
		public DateTime StartTime { get; set; }
		public Guid? ProcessIdentity { get; set; }
		public bool SuppressSystemEvent { get; set; }
	}
}
