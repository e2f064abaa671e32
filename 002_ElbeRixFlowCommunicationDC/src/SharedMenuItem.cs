/*
 * Menu entry that points to a workflow header or to an inbox; nothing here ensures that exactly
 * one of them is set.
 */
using ElbeRix.Flow.Communication.DC.Administration;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedMenuItem
	{
		public SharedWorkflowHeader WorkflowHeaderOrNull { get; set; }

		public SharedInboxConfiguration InboxOrNull { get; set; }
	}
}
