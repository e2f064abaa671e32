/*
 * Role tree node: a path labelled "Name", a display name and child roles, possibly null.
 */
using System.Collections.Generic;
using ElbeRix.Framework;

namespace ElbeRix.Flow.Communication.DC.Administration
{
	public class SharedRole
	{
		[FriendlyName("Name")]
		public string Path { get; set; }

		public string DisplayName { get; set; }

		public List<SharedRole> Children { get; set; }
	}
}
