/*
 * Turns a principal name into an upper-case login with spaces as underscores, keeping or dropping
 * the domain part.
 */
using System;
using System.Linq;

namespace ElbeRix.Flow.Communication.DC.Authentication
{
    public static class UserLoginSchemer
    {
        private const string AZURE_EXT = "#EXT#";

        public static string GetSchemedUserLogin(this string principalName, bool includeDomain)
        {
            // Decided from the original text, so a name that gains its '@' only in the guest
            // rewrite is not split.
            char? delimiter = null;

            // A null name throws here.
            if (principalName.Contains("@"))
            {
                delimiter = '@';
            }

			if (principalName.Contains(AZURE_EXT))
			{
				// A guest name holds the home address before "#EXT#" with its '@' written as '_', so
				// that part is kept and its last '_' becomes '@'.
				principalName = principalName.Split(new[] { AZURE_EXT }, StringSplitOptions.None)[0];
				var at = principalName.LastIndexOf('_');
				if (at >= 0) principalName = principalName.Remove(at, 1).Insert(at, "@");
			}

            var loginWithDomain = principalName.ToUpper().Replace(" ", "_");
            var loginWithoutDomain = delimiter != null ? principalName.ToUpper().Split(delimiter.Value)[0].Replace(" ", "_") : principalName.ToUpper().Replace(" ", "_");

            string schemedLogin = null;

            if (includeDomain)
            {
                schemedLogin = loginWithDomain;
            }
            else
            {
                schemedLogin = loginWithoutDomain;
            }

            return schemedLogin;
        }
    }
}
