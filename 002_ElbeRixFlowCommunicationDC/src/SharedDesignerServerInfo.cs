/*
 * Bundles the connectors, connector species, role trees and event configurations that a designer
 * receives. The lists are stored by reference, not copied. Because the setters are private, only
 * the constructor assigns them, but callers can still change what the lists contain.
 */
using ElbeRix.Flow.Communication.DC.Administration;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedDesignerServerInfo
	{
		public SharedDesignerServerInfo(
			List<SharedDesignerConnector> connectors,
			List<SharedConnectorSpecies> species,
			List<SharedRoleTree> roleTrees,
			List<SharedEventConfiguration> eventConfigurations)
		{
			Connectors = connectors;
			Species = species;
			RoleTrees = roleTrees;
			EventConfigurations = eventConfigurations;
		}

		public List<SharedDesignerConnector> Connectors { get; private set; }
		public List<SharedConnectorSpecies> Species { get; private set; }
		public List<SharedRoleTree> RoleTrees { get; private set; }
		public List<SharedEventConfiguration> EventConfigurations { get; private set; }
	}
}
