/*
 * A titled group of menu items inside a menu configuration.
 */
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedMenuCategory
	{
		public SharedMultilanguageString Title { get; set; }

		public List<SharedMenuItem> Items { get; set; }
	}
}
