/*
 * Node in a timing tree: an operation's start time, elapsed milliseconds, description and
 * identity. Nested reports for inner operations form a recursive breakdown.
 */
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedTimeReport
	{
		public DateTime StartTime { get; set; }
		public long ElapsedMilliseconds { get; set; }
		public string OperationDescription { get; set; }
		public Guid OperationIdentity { get; set; }
		public List<SharedTimeReport> InnerOperations { get; set; }
	}
}
