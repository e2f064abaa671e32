/*
 * Converts role trees for application packages. ToSharedApplicationPackageRoles lazily copies each
 * role's display name, path and children into a package role stamped with the given package id.
 * GetRolesRecursively rebuilds, from an original role tree, the roles whose paths appear among the
 * given nodes, keeping at each level only the original children whose paths also appear there.
 */
using ElbeRix.Flow.Communication.DC.Administration;
using ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration;
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeRix.Framework.Attributes;

namespace ElbeRix.Flow.Communication.DC.Extensions
{
    public static class SharedRoleExtensions
    {
        [ApplicationPackage]
        public static IEnumerable<SharedApplicationPackageRole> ToSharedApplicationPackageRoles(this List<SharedRole> sharedRoles, Guid applicationPackageId)
        {
            // Being an iterator, this creates new package roles every time the result is
            // enumerated.
            foreach (var sharedSecurityRole in sharedRoles)
            {
                yield return new SharedApplicationPackageRole
                {
                    ApplicationPackageID = applicationPackageId,
                    Children = sharedSecurityRole.Children,
                    DisplayName = sharedSecurityRole.DisplayName,
                    Path = sharedSecurityRole.Path
                };
            }
        }

        [ApplicationPackage]
        public static IEnumerable<SharedRole> GetRolesRecursively(this IEnumerable<SharedRole> childNodes, List<SharedRole> originalTreeRoles)
        {
            foreach (var newSharedRole in childNodes)
            {
                foreach (var originalSharedRole in originalTreeRoles)
                {
                    // Matching is by Path only, so each matching pair yields one role and
                    // duplicate paths yield duplicates.
                    if (newSharedRole.Path != originalSharedRole.Path)
                    {
                        continue;
                    }

                    yield return new SharedRole
                    {
                        DisplayName = originalSharedRole.DisplayName,
                        Path = originalSharedRole.Path,
                        Children = childNodes.GetRolesRecursively(originalSharedRole.Children).ToList()
                    };
                }
            }
        }
    }
}
