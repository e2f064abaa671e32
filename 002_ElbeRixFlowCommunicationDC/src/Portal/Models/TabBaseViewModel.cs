/*
 * A basic tab description: numeric id, Guid code, title, description and internal name.
 */
namespace ElbeRix.Flow.Communication.DC.Portal.Models
{
#pragma warning disable

    using System;

    public class TabBaseViewModel
    {
        public int Id { get; set; }

        public Guid Code { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string InternalName { get; set; }

        /// <summary>
        /// Returns InternalName unchanged, so an unset name gives null.
        /// </summary>
        public override string ToString()
        {
            return this.InternalName;
        }
    }

#pragma warning restore
}
