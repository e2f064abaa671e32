using ElbeRix.Flow.Communication.DC.Administration;
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration
{
    /// <summary>
    /// The role trees assigned within one package.
    /// </summary>
    public class SharedApplicationPackageRoleTrees
    {
        /// <summary>
        /// Name of package.
        /// </summary>
        public string ApplicationPackageName { get; set; }

        /// <summary>
        /// Identifier of package.
        /// </summary>
        public Guid ApplicationPackageId { get; set; }

        /// <summary>
        /// Gets or sets shared role trees.
        /// </summary>
        public List<SharedRoleTree> SharedRoleTrees { get; set; }
    }
}
