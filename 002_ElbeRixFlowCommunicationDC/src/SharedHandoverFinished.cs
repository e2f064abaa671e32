/*
 * Marks the handover with the given identity as finished at a recorded time.
 */
using System;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedHandoverFinished
	{
		public Guid HandoverIdentity { get; set; }
		public DateTime Finished { get; set; }
	}
}
