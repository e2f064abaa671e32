/*
 * Describes one custom connector by its species, display name and assembly name.
 */
namespace ElbeRix.Flow.Communication.DC.CustomConnectors
{
    public class SharedCustomConnector
    {   
        public string Species { get; set; }

        public string DisplayName { get; set; }

        public string AssemblyName { get; set; }
    }
}
