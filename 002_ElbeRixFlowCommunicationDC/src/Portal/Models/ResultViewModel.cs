/*
 * A table query result: total count, rows, column headers and groups.
 */
namespace ElbeRix.Flow.Communication.DC.Portal.Models
{
#pragma warning disable

    using System.Collections.Generic;

    public class ResultViewModel
    {
        /// <summary>
        /// Set separately from Rows, so it can differ from Rows.Count, for example a total of 500
        /// alongside one page of 20 rows.
        /// </summary>
        public int Total { get; set; }

        public List<RowViewModel> Rows { get; set; }

        public List<HeaderViewModel> Headers { get; set; }

        public List<GroupViewModel> Groups { get; set; }

        /// <summary>
        /// All three lists start empty.
        /// </summary>
        public ResultViewModel()
        {
            this.Rows = new List<RowViewModel>();

            this.Headers = new List<HeaderViewModel>();

            this.Groups = new List<GroupViewModel>();
        }
    }

#pragma warning restore
}
