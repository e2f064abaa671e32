/*
 * Names a connector instance, its species and a string key/value settings map; the constructor
 * starts the map empty.
 */
using System;
using System.Collections.Generic;
using ElbeRix.Framework;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedConnectorConfiguration
    {
        public SharedConnectorConfiguration()
        {
            Configuration = new Dictionary<string, string>();
        }

        public String Name { get; set; }

        /// <summary>
        /// Shown under the label "Type".
        /// </summary>
        [FriendlyName("Type")]
        public string Species { get; set; }

        public Dictionary<string, string> Configuration { get; set; }

        /// <summary>
        /// Returns Name, so null when unnamed.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
