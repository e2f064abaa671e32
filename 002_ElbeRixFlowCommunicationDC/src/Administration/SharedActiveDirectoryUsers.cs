/*
 * Holds a directory user's names, email and a free property bag, keyed by the login passed to the
 * constructor as FlowLogin.
 */
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedActiveDirectoryUsers
    {
        public SharedActiveDirectoryUsers(string principalName)
        {
            FlowLogin = principalName;
        }

        public string FlowLogin
        {
            get;
            set;
        }

        public string AccountName { get; set; }

        public string GivenName { get; set; }

        public string Surname { get; set; }

        public string EmailAddress { get; set; }

        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        public Dictionary<string, object> Properties
        {
            get;
            set;
        }
    }

}
