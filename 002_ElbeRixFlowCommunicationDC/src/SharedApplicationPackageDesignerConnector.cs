/*
 * Designer connector that also carries an application package connector. Every constructor
 * argument goes straight to the base, and ApplicationPackageConnector is set separately, staying
 * null until someone assigns it.
 */
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedApplicationPackageDesignerConnector : SharedDesignerConnector
	{
		public SharedApplicationPackageDesignerConnector(string name, string description, string species, string type, string assemblyName, string uiType, string uiAssemblyName, IDictionary<string, string> configuration, string newConnectorName = "") : base(name, description, species, type, assemblyName, uiType, uiAssemblyName, configuration, newConnectorName)
		{
		}

		public ApplicationPackageConfiguration.SharedApplicationPackageConnector ApplicationPackageConnector { get; set; }
	}
}
