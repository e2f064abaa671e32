/*
 * Full configuration of an application package: identity, folder, multilingual title, connector
 * mappings, custom properties, role groups, portal state and tabs, and metadata.
 */
using ElbeRix.Flow.Communication.DC.Administration;
using ElbeRix.Flow.Communication.DC.Portal.Models;
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration
{
    public class SharedApplicationPackageConfiguration
    {
        /// <summary>
        /// Starts every list and the metadata non-null; Title and PortaleState are not set and stay
        /// null.
        /// </summary>
        public SharedApplicationPackageConfiguration()
        {
            ConnectorConfigurations = new List<SharedApplicationPackageConnector>();
            Properties = new List<SharedCustomProperty>();
            RoleGroups = new List<SharedRoleTree>();
            MetaData = new SharedApplicationPackageMetaData();
            PortalTabs = new List<TabBaseViewModel>();
        }

        public Guid Identifier { get; set; }

        public String Name { get; set; }

        public Guid FolderIdentifier { get; set; }





        public SharedMultilanguageString Title { get; set; }




        public List<SharedApplicationPackageConnector> ConnectorConfigurations { get; set; }




        public List<SharedCustomProperty> Properties { get; set; }




        public List<SharedRoleTree> RoleGroups { get; set; }




        public SharedApplicationPackagePortalState PortaleState { get; set; }





        public List<TabBaseViewModel> PortalTabs { get; set; }


        /// <summary>
        /// Built by the parameterless SharedApplicationPackageMetaData constructor, so it starts
        /// with an empty dictionary.
        /// </summary>
        public SharedApplicationPackageMetaData MetaData { get; set; }
    }
}
