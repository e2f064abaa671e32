/*
 * A menu category with an identifier, a multilingual title and its menu items.
 */
namespace ElbeRix.Flow.Communication.DC.MenuConfiguration
{
    using System;
    using System.Collections.Generic;

    public class SharedFlowMenuCategory
    {
        public SharedFlowMenuCategory()
        {
            // Items starts as an empty list, so callers can add entries without a null check.
            this.Items = new List<SharedDesignerMenuItem>();
        }

        public Guid Identifier { get; set; }

        public SharedMultilanguageString Title { get; set; }

        public List<SharedDesignerMenuItem> Items { get; set; }
    }
}
