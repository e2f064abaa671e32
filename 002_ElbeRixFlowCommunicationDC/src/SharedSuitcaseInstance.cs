/*
 * One filled instance of a suitcase. It holds its own identifier and the suitcase's, an inventory
 * of Guids, packed root data and the fill date.
 */
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedSuitcaseInstance
	{
		public Guid InstanceIdentifier { get; set; }
		public Guid SuitcaseIdentifier { get; set; }
		public List<Guid> Inventory { get; set; }
		public PackedContent RootTrinket { get; set; }
		public DateTime FillDate { get; set; }
	}
}
