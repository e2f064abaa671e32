/*
 * Turns trees of application package roles into flat lists or into fresh copies by recursing
 * through each role's Children. Before recursing, both methods pass the children through
 * ToSharedApplicationPackageRoles with the parent's ApplicationPackageID.
 */
namespace ElbeRix.Flow.Communication.DC.Extensions
{
    using System.Collections.Generic;

    using ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration;
    using ElbeRix.Flow.Communication.DC.Administration;
    using ElbeRix.Framework.Attributes;

    [ApplicationPackage]
    public static class SharedApplicationPackageRoleExtensions
    {
        /// <summary>
        /// Walks depth-first and adds each parent before its descendants. For example, roots A and
        /// D, where A has child B and B has child C, give A, B, C, D.
        /// </summary>
        public static List<SharedRole> GetFlattenRoles(this IEnumerable<SharedApplicationPackageRole> roles)
        {
            var flattenRoles = new List<SharedRole>();

            foreach (var role in roles)
            {
                flattenRoles.Add(role);
                flattenRoles.AddRange(role.Children.ToSharedApplicationPackageRoles(role.ApplicationPackageID).GetFlattenRoles());
            }

            return flattenRoles;
        }


        /// <summary>
        /// Lazy: nothing is copied until the result is enumerated. Each copy carries only
        /// ApplicationPackageID, DisplayName, Path and the remapped Children, and any other
        /// property keeps its default.
        /// </summary>
        public static IEnumerable<SharedRole> RemapRoles(this IEnumerable<SharedApplicationPackageRole> roles)
        {
            foreach (var role in roles)
            {
                var roleCopy = new SharedApplicationPackageRole()
                {
                    ApplicationPackageID = role.ApplicationPackageID,
                    DisplayName = role.DisplayName,
                    Path = role.Path,
                    Children = new List<SharedRole>(role.Children.ToSharedApplicationPackageRoles(role.ApplicationPackageID).RemapRoles())
                };

                yield return roleCopy;
            }
        }
    }
}
