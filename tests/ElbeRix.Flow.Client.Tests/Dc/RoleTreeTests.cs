/*
 * Checks role trees whose roles nest by slash-separated paths; the Role and Tree helpers build a
 * tree named Org holding a, a/b, a/b/c and x. InheritChildren turns around what choosing a role
 * implies: when off, a chosen role implies its ancestors, and when on, its descendants. Further
 * facts cover lookups across several trees and the conversion of roles to application package
 * roles, with their flattening, remapping and rebuilding from a selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeRix.Flow.Communication.DC.Administration;
using ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration;
using ElbeRix.Flow.Communication.DC.Extensions;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Dc
{
    // J4: role trees and role sets.
    public class RoleTreeTests
    {
        private static SharedRole Role(string path, params SharedRole[] children)
        {
            // DisplayName is the upper-cased path, so an assert can tell which role a result came
            // from.
            return new SharedRole { Path = path, DisplayName = path.ToUpperInvariant(), Children = children.ToList() };
        }

        private static SharedRoleTree Tree(bool inheritChildren)
        {
            return new SharedRoleTree
            {
                Name = "Org", DisplayName = "Organisation", InheritChildren = inheritChildren,
                Roles = new List<SharedRole> { Role("a", Role("a/b", Role("a/b/c"))), Role("x") }
            };
        }

        /// <summary>
        /// Turns results into their paths so they can be compared as ordered string arrays.
        /// </summary>
        private static string[] Paths(IEnumerable<SharedRole> roles) => roles.Select(r => r.Path).ToArray();

        [Fact]
        public void WithoutInheritanceARoleImpliesItsAncestors()
        {
            var tree = Tree(false);
            var chosen = new[] { Role("a"), Role("a/b") };

            // Names match ignoring case; the tree's own name gives the tree's display name, and an
            // unknown name gives an empty string.
            Assert.Equal("Organisation", tree.GetDisplayNameOrStringEmpty("ORG"));
            Assert.Equal("A/B", tree.GetDisplayNameOrStringEmpty("A/b"));
            Assert.Equal("", tree.GetDisplayNameOrStringEmpty("zz"));
            Assert.True(tree.IncludesNodeInSubTree("a/b", "a"));
            // The tree name works as a root above its roles, so a/b counts as lying under Org.
            Assert.True(tree.IncludesNodeInSubTree("a/b", "Org"));
            Assert.False(tree.IncludesNodeInSubTree("a", "a/b"));
            Assert.False(tree.IncludesNodeInSubTree("zz", "a"));
            // Without inheritance, a/b brings in its ancestor a, which is listed first.
            Assert.Equal(new[] { "a", "a/b" }, Paths(tree.GetInheritedRoles(new[] { "a/b" })));
            // Of the chosen pair only the deeper role is explicit, because a already follows from
            // a/b.
            Assert.Equal(new[] { "a/b" }, Paths(tree.GetExplicitRoles(chosen)));
        }

        [Fact]
        public void WithInheritanceARoleImpliesItsDescendants()
        {
            var tree = Tree(true);
            var chosen = new[] { Role("a"), Role("a/b") };

            Assert.True(tree.IncludesNodeInSubTree("a", "A/B/C"));
            Assert.True(tree.IncludesNodeInSubTree("Org", "x"));
            Assert.False(tree.IncludesNodeInSubTree("a/b", "a"));
            // With inheritance, a/b brings in its descendant a/b/c instead.
            Assert.Equal(new[] { "a/b", "a/b/c" }, Paths(tree.GetInheritedRoles(new[] { "a/b" })));
            // Now only a is explicit, because a/b follows from it.
            Assert.Equal(new[] { "a" }, Paths(tree.GetExplicitRoles(chosen)));
        }

        [Fact]
        public void NodesMatchTheirAncestorsAndThemselvesIgnoringCase()
        {
            var tree = Tree(false);

            Assert.True(tree.IncludesNodeInSubTree("a/b", "A"));
            Assert.True(tree.IncludesNodeInSubTree("a/b", "A/B"));
        }

        [Fact]
        public void SharedRolesAreFoundAtAnyDepthOfAnyTree()
        {
            var trees = new[] { Tree(false), new SharedRoleTree { Name = "Other", Roles = new List<SharedRole> { Role("y") } } };

            // Results follow tree order, not the order of the requested paths: a/b/c from the
            // first tree comes before y from the second.
            Assert.Equal(new[] { "a/b/c", "y" }, Paths(trees.GetSharedRoles(new[] { "y", "a/b/c" })));
            // A null role list throws instead of giving an empty result.
            Assert.Throws<ArgumentNullException>(() => Tree(false).GetInheritedRoles((IEnumerable<SharedRole>)null));
        }

        [Fact]
        public void PackageRolesAreFlattenedRemappedAndRebuiltFromASelection()
        {
            var package = Guid.NewGuid();
            var roles = Tree(false).Roles.ToSharedApplicationPackageRoles(package).ToList();

            var flat = roles.GetFlattenRoles();
            // Flattening walks depth first, parent before child, and every flattened role keeps
            // the package id.
            Assert.Equal(new[] { "a", "a/b", "a/b/c", "x" }, Paths(flat));
            Assert.All(flat, r => Assert.Equal(package, ((SharedApplicationPackageRole)r).ApplicationPackageID));

            // RemapRoles keeps the package role type and its id on nested children as well.
            var copy = roles.RemapRoles().First().Children.Single();
            Assert.Equal(package, ((SharedApplicationPackageRole)copy).ApplicationPackageID);

            // The selection gives a and x back; a/b/c is not reached because a/b is not in the
            // selection, so a is left without children.
            var rebuilt = new[] { Role("a"), Role("a/b/c"), Role("x") }.GetRolesRecursively(Tree(false).Roles).ToList();
            Assert.Equal(new[] { "a", "x" }, Paths(rebuilt));
            Assert.Empty(rebuilt[0].Children);
            Assert.Equal("A", rebuilt[0].DisplayName);
        }
    }
}
