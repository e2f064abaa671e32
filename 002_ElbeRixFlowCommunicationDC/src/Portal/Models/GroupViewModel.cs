/*
 * One group of table rows: the grouped field and its value, its rows and its aggregates. The
 * properties keep their lowercase names as they stand.
 */
namespace ElbeRix.Flow.Communication.DC.Portal.Models
{
#pragma warning disable

    using global::ElbeRix.Portal.PortletPlugin.Table.Models;
    using System.Collections.Generic;

    public class GroupViewModel
    {
        public AggregateViewModel aggregates { get; set; }

        public string field { get; set; }

        public string value { get; set; }

        public List<RowViewModel> items { get; set; }

        /// <summary>
        /// The constructor creates both the row list and the aggregates object, so neither is null
        /// on a new instance.
        /// </summary>
        public GroupViewModel()
        {
            this.items = new List<RowViewModel>();

            this.aggregates = new AggregateViewModel();
        }
    }

#pragma warning restore
}
