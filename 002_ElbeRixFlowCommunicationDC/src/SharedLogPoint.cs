/*
 * Named, time-stamped log entry from a workflow, with its data stored as an array of string pairs.
 */
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedLogPoint
	{
		public string Name { get; set; }
		public DateTime TimeStamp { get; set; }
		public string WorkflowName { get; set; }
		public KeyValuePair<string, string>[] Data { get; set; }
	}
}
