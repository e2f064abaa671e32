/*
 * Holds a value together with the connector names and workflow Guids to export.
 */
namespace ElbeRix.Flow.Communication.DC.Portal.Models
{
#pragma warning disable

    using System;
    using System.Collections.Generic;

    public class ExportViewModel
    {
        public string Value { get; set; }

        public List<string> Connectors { get; set; }

        public List<Guid> Workflows { get; set; }

        /// <summary>
        /// Both lists start empty so callers can add to them without null checks; Value stays null.
        /// </summary>
        public ExportViewModel()
        {
            this.Connectors = new List<string>();
            this.Workflows = new List<Guid>();
        }
    }

#pragma warning restore
}
