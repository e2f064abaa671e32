/*
 * Data holder naming a checkpoint by title and detail text, tied to one workflow identity and
 * version.
 */
using ElbeRix.Framework.Serialization;
using System;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedCheckpoint
	{
		public string Title { get; set; }
		public string DetailText { get; set; }
		public Guid WorkflowIdentity { get; set; }
		public Guid WorkflowVersion { get; set; }
	}
}
