/*
 * Maps a connector name in a package to a mapped connector name, with its species.
 */
using System;
using ElbeRix.Framework.Attributes;

namespace ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration
{
    [ApplicationPackage]
    public class SharedApplicationPackageConnector
    {
        public String NewConnectorName { get; set; }

        public String MappedConnectorName { get; set; }
        public string Species { get; set; }
    }
}
