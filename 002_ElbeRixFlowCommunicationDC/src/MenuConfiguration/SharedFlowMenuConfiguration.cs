/*
 * A top-level menu definition with items placed directly at the root and categories of further
 * items, plus identity, folder, priority, title and role names.
 */
namespace ElbeRix.Flow.Communication.DC.MenuConfiguration
{
    using System;
    using System.Collections.Generic;

    public class SharedFlowMenuConfiguration
    {
        /// <summary>
        /// RootItems and Categories start empty. RoleNames is not initialized and stays null until
        /// it is set.
        /// </summary>
        public SharedFlowMenuConfiguration()
        {
            this.RootItems = new List<SharedDesignerMenuItem>();
            this.Categories = new List<SharedFlowMenuCategory>();
        }

        public Guid Identifier { get; set; }

        public string Name { get; set; }

        public Guid FolderIdentifier { get; set; }

        public int Priority { get; set; }

        public SharedMultilanguageString Title { get; set; }

        public List<string> RoleNames { get; set; }

        public List<SharedDesignerMenuItem> RootItems { get; set; }

        public List<SharedFlowMenuCategory> Categories { get; set; }
    }
}
