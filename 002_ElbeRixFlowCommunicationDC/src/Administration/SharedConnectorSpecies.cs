/*
 * Describes a connector species by name, display name and license state, with its setting keys,
 * starting as an empty list, and an error message.
 */
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedConnectorSpecies
    {
        public SharedConnectorSpecies()
        {
            ConfigurationKeys = new List<SharedConnectorConfigurationKey>();
        }

        public string Species { get; set; }

        public string DisplayName { get; set; }

        public bool IsLicensed { get; set; }

        public List<SharedConnectorConfigurationKey> ConfigurationKeys { get; set; }

        public string ErrorMessage { get; set; }
    }
}
