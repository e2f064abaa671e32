/*
 * Names a group of roles, labelled as group id and group name, with a flag to inherit children and
 * its role list.
 */
using System.Collections.Generic;
using ElbeRix.Framework;

namespace ElbeRix.Flow.Communication.DC.Administration
{
	public class SharedRoleTree
	{
		[FriendlyName("Group ID")]
		public string  Name { get; set; }

		[FriendlyName("Group Name")]
		public string DisplayName { get; set; }

		[FriendlyName("Inherit Children")]
		public bool InheritChildren { get; set; }

        /// <summary>
        /// Shows DisplayName, null when unset.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        public List<SharedRole> Roles { get; set; }
    }
}
