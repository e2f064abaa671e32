/*
 * Describes a connector to the designer: its name, description, species, implementation and UI
 * types with their assemblies, and a string configuration map. The constructor sets all of these,
 * and they stay mutable afterwards.
 */
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedDesignerConnector
	{
		/// <summary>
		/// Every argument is stored as given, with no null checks; newConnectorName defaults to an
		/// empty string, not null.
		/// </summary>
		public SharedDesignerConnector(string name, string description, string species,
			string type,
			string assemblyName,
			string uiType,
			string uiAssemblyName,
			IDictionary<string, string> configuration,
			string newConnectorName = "")
		{
			Name = name;
			Description = description;
			Type = type;
			AssemblyName = assemblyName;
			UiType = uiType;
			UiAssemblyName = uiAssemblyName;
			Species = species;
			Configuration = configuration;
			NewConnectorName = newConnectorName;
		}

		public string Name { get; set; }
		public string Description { get; set; }
		public string Species { get; set; }
		public string Type { get; set; }
		public string AssemblyName { get; set; }
		public string UiType { get; set; }
		public string UiAssemblyName { get; set; }
		public IDictionary<string, string> Configuration { get; set; }
		public string NewConnectorName { get; set; }

		/// <summary>
		/// Default string conversion shows the connector's name, or null when Name is null.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
