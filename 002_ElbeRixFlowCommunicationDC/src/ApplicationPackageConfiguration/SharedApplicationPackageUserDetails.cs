using ElbeRix.Flow.Communication.DC.Administration;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration
{
    /// <summary>
    /// One user's role assignments and property values across every package.
    /// </summary>
    public class SharedApplicationPackageUserDetails
    {

        /// <summary>
        /// Gets or sets user login.
        /// </summary>
        public string UserLogin { get; set; }


        /// <summary>
        /// Gets or sets application packages with role assignements.
        /// </summary>
        public List<SharedApplicationPackageRoleTrees> ApplicationPackagesRoleGroups { get; set; }

        /// <summary>
        /// Gets or sets application packages with user properties.
        /// </summary>
        public List<SharedApplicationPackageUserProperties> ApplicationPackagesWithUserProperties { get; set; }
    }
}
