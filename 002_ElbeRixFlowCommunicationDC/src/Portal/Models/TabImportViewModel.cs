/*
 * Import input: the data to import and a string-to-string map of connectors.
 */
namespace ElbeRix.Flow.Communication.DC.Portal.Models
{
#pragma warning disable

    using System.Collections.Generic;

    public class TabImportViewModel
    {
        public string Data { get; set; }

        public Dictionary<string, string> Connectors { get; set; }
    }

#pragma warning restore
}
