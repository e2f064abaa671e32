/*
 * Wraps a directory group's distinguished name and derives a short display name from it, which
 * ToString also returns.
 */
using System;
using System.Linq;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedActiveDirectoryGroups
    {
        private const string CN_ = "CN=";
        private const string COMA = ",";

        public string DistinguishedName
        {
            get;
            set;
        }

        public string FriendlyName
        {
            get
            {
                // Null or empty comes back unchanged, so ToString can return null.
                if(string.IsNullOrEmpty(DistinguishedName))
                {
                    return DistinguishedName;
                }

                var friendlyName = DistinguishedName;
                // Only when both markers occur, the first comma-separated part is kept with every
                // "CN=" removed: "CN=Sales,OU=Groups" gives "Sales", but "OU=Team,CN=X" gives
                // "OU=Team".
                if (DistinguishedName.Contains(CN_) && DistinguishedName.Contains(COMA))
                {
                    friendlyName = friendlyName.Split(',')[0].Replace(CN_, "");
                }
                return friendlyName;
            }
        }

        public override string ToString()
        {
            return FriendlyName;
        }
    }
}
