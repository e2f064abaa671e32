/*
 * Describes one connector setting: key, type, label, optional flag and a list of name/value
 * choices, which starts null.
 */
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedConnectorConfigurationKey
    {
        public string Key { get; set; }

        public string Type { get; set; }

        public string DisplayName { get; set; }
        public bool Optional { get; set; }

        public List<KeyValuePair<string, string>> Values { get; set; }
    }
}
