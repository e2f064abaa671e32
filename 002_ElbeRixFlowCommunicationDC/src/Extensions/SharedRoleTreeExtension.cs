/*
 * Answers questions about a role tree: the tree itself is matched by Name, and its SharedRole
 * nodes by Path. InheritChildren sets the direction of inclusion. When set, a role includes its
 * descendants; when clear, it includes its ancestors. IncludesNodeInSubTree tests one pair this
 * way, and GetInheritedRoles expands a selection the same way. GetExplicitRoles cuts a selection
 * down to the roles it expands from. The private helpers walk Children depth-first.
 */
using ElbeRix.Flow.Communication.DC.Administration;
using ElbeRix.Framework.Util;
using System;
using System.Collections.Generic;
using System.Linq;
namespace ElbeRix.Flow.Communication.DC.Extensions
{
    public static class SharedRoleTreeExtension
    {
        /// <summary>
        /// The tree's Name is checked before any role Path, both ignoring case; a name found
        /// nowhere gives string.Empty.
        /// </summary>
        public static string GetDisplayNameOrStringEmpty(this SharedRoleTree tree, string name)
        {
            if (tree.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                return tree.DisplayName;
            }
            var result = FindRoleNodeOrNull(tree.Roles, name);
            return result != null ? result.DisplayName : string.Empty;
        }
        /// <summary>
        /// Example, tree T with chain A&gt;B&gt;C. With InheritChildren, (A, C) and (T, C) are true
        /// and (C, A) is false. Without it, (C, A) and (C, T) are true and (A, C) is false. (T, A)
        /// is then false as well, since no role Path equals T.
        /// </summary>
        public static bool IncludesNodeInSubTree(this SharedRoleTree tree, string checkedNode, string includedNode)
        {
            if (tree.Name.Equals(checkedNode, StringComparison.OrdinalIgnoreCase) && checkedNode.Equals(includedNode, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (tree.InheritChildren)
            {
                if (tree.Name.Equals(checkedNode, StringComparison.OrdinalIgnoreCase) && tree.Roles.Any(r => IncludedInChildren(r, includedNode)))
                {
                    return true;
                }
                return IncludedInChildren(FindRoleNodeOrNull(tree.Roles, checkedNode), includedNode);
            }
            var matchedNode = FindRoleNodeOrNull(tree.Roles, checkedNode);
            if (matchedNode == null)
            {
                return false;
            }
            return IncludedInParents(tree.Roles, matchedNode, includedNode) || tree.Name.Equals(includedNode, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Matches Path case-sensitively across every tree's flattened roles; the result is lazy
        /// and flattens again on each enumeration.
        /// </summary>
        public static IEnumerable<SharedRole> GetSharedRoles(this IEnumerable<SharedRoleTree> roleTrees, IEnumerable<string> paths)
        {
            IEnumerable<SharedRole> allRoles = roleTrees.SelectMany(t => t.Roles.Flatten(r => r.Children));
            // Turned into an array once, so the Contains run for each role does not enumerate the
            // caller's sequence again.
            paths = paths.ToArray();    
            return allRoles.Where(r => paths.Contains(r.Path));
        }

        public static IEnumerable<SharedRole> GetInheritedRoles(this SharedRoleTree tree, IEnumerable<SharedRole> roles)
        {
            // Only the Paths are passed on, so selection always returns the tree's own nodes.
            return GetInheritedRoles(tree, roles?.Select(x=>x.Path));
        }

        public static IEnumerable<SharedRole> GetInheritedRoles(this SharedRoleTree tree, IEnumerable<string> roles)
        {
            // Declared null first because a lambda cannot call itself inside its own initializer.
            // It visits a role before its children and passes the stack of ancestors without the
            // role, nearest on top.
            Action<SharedRole, Action<SharedRole, Stack<SharedRole>>, Stack<SharedRole>> iterateRole = null;
            iterateRole = (r, visitor, path) =>
            {
                visitor(r, path);
                path.Push(r);
                foreach (var role in r.Children)
                {
                    iterateRole(role, visitor, path);
                }
                path.Pop();
            };

            var returnRoles = new List<SharedRole>();

            if (tree.Roles != null)
            {
                foreach (var role in tree.Roles)
                {
                    iterateRole(role, (r, path) =>
                    {
                        // A role is taken when its Path is listed, or, with InheritChildren, when
                        // an ancestor is already taken; parents come first, so the selection
                        // reaches every descendant. Without InheritChildren, ancestors not yet
                        // taken are added just before the role. Example, chain A>B>C with ["B"]:
                        // with InheritChildren the result is [B, C], without it [A, B].
                        if (roles.Any(x => x == r.Path) || //roles in path
                          (tree.InheritChildren && path.Any(p => returnRoles.Any(rr => rr.Path == p.Path)))) // for InheritChildren role could be added only parents inherits
                        {
                            //if it isn't InheritChildren role is taken directly, therefore no parents exceptions
                            if (!tree.InheritChildren)
                            {
                                returnRoles.AddRange(path.Except(returnRoles));
                            }

                            returnRoles.Add(r);
                        }
                    }, new Stack<SharedRole>());
                }
            }
            return returnRoles;
        }

        /// <summary>
        /// Keeps the listed roles that no other listed role implies. Without InheritChildren the
        /// deeper role wins and drops its ancestors; with it, a role is skipped when an ancestor
        /// was taken. Example, A&gt;B&gt;C with [A, C]: without it [C], with it [A];
        /// GetInheritedRoles expands each back to A, B and C.
        /// </summary>
        public static IEnumerable<SharedRole> GetExplicitRoles(this SharedRoleTree tree, IEnumerable<SharedRole> roles)
        {
            Action<SharedRole, Action<SharedRole, Stack<SharedRole>>, Stack<SharedRole>> iterateRole = null;
            iterateRole = (r, visitor, path) =>
            {
                visitor(r, path);
                path.Push(r);
                foreach (var role in r.Children)
                {
                    iterateRole(role, visitor, path);
                }
                path.Pop();
            };

            var returnRoles = new List<SharedRole>();

            if (tree.Roles != null)
            {
                foreach (var role in tree.Roles)
                {
                    iterateRole(role, (r, path) =>
                    {
                        if (roles.Any(x => x.Path == r.Path))
                        {
                            //roles in path
                            if (!tree.InheritChildren)
                            {
                                // The list is replaced, not changed in place; the closure reads
                                // the captured variable, so later visits see the new list.
                                returnRoles = returnRoles.Except(path).ToList();
                                returnRoles.Add(r);
                            }
                            else
                            {
                                if (!path.Any(p => returnRoles.Contains(p)))
                                {
                                    returnRoles.Add(r);
                                }
                            }
                        }
                    }, new Stack<SharedRole>());
                }
            }
            return returnRoles;
        }

        /// <summary>
        /// True when includedNode, ignoring case, is the Path of matchedNode or of any of its
        /// ancestors.
        /// </summary>
        private static bool IncludedInParents(List<SharedRole> roles, SharedRole matchedNode, string includedNode)
        {
            var pathToNode = new List<string>();
            AddPathToNode(roles, matchedNode, pathToNode);
            return pathToNode.Contains(includedNode, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Children are searched before the node is tested, and each enclosing node is added as the
        /// recursion returns. The list therefore runs from matchedNode up to its top-level role. If
        /// the node is absent, the list stays untouched.
        /// </summary>
        private static bool AddPathToNode(List<SharedRole> roles, SharedRole matchedNode, List<string> pathToNode)
        {
            foreach (var node in roles)
            {
                if (AddPathToNode(node.Children, matchedNode, pathToNode))
                {
                    pathToNode.Add(node.Path);
                    return true;
                }
                if (node.Equals(matchedNode))
                {
                    pathToNode.Add(node.Path);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null role, such as a failed lookup returns, gives false.
        /// </summary>
        private static bool IncludedInChildren(SharedRole role, string includedNode)
        {
            if (role == null)
            {
                return false;
            }
            if (role.Path.Equals(includedNode, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return role.Children.Any((childRole) => { return IncludedInChildren(childRole, includedNode); });
        }

        /// <summary>
        /// Walks parent before children and returns the first Path match ignoring case, or null.
        /// </summary>
        private static SharedRole FindRoleNodeOrNull(List<SharedRole> roles, string checkedNode)
        {
            foreach (var role in roles)
            {
                if (role.Path.Equals(checkedNode, StringComparison.OrdinalIgnoreCase))
                {
                    return role;
                }
                var intermediateResult = FindRoleNodeOrNull(role.Children, checkedNode);
                if (intermediateResult != null)
                {
                    return intermediateResult;
                }
            }
            return null;
        }
    }
}
