/*
 * Menu definition: an identifier, a multilingual title, items at the top level, and categories
 * that each hold further items.
 */
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedMenuConfiguration
	{
		public Guid Identifier { get; set; }

		public SharedMultilanguageString Title { get; set; }

		public List<SharedMenuItem> RootItems { get; set; }

		public List<SharedMenuCategory> Categories { get; set; }
	}
}
