/*
 * Describes one table column: its code, description, hidden flag and native type.
 */
namespace ElbeRix.Flow.Communication.DC.Portal.Models
{
#pragma warning disable

    public class HeaderViewModel
    {
        public string ColumnCode { get; set; }

        public string ColumnDescription { get; set; }

        public bool Hidden { get; set; }

        public string NativeType { get; set; }

        public HeaderViewModel()
        {
        }

        /// <summary>
        /// hidden defaults to false. NativeType is never set here, so it stays null, as every
        /// property does with the parameterless constructor.
        /// </summary>
        public HeaderViewModel(string colCode, string desc, bool hidden = false)
        {
            this.ColumnCode = colCode;
            this.ColumnDescription = desc;
            this.Hidden = hidden;
        }
    }

#pragma warning restore
}
