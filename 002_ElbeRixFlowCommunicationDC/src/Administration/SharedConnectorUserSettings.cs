/*
 * Holds one user's credentials for a connector instance: login, username, and a password in plain
 * and encrypted form.
 */
using System;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedConnectorUserSettings
    {
        /// <summary>
        /// Stores each argument as given, with no check or conversion.
        /// </summary>
        public SharedConnectorUserSettings(string connectorInstance, string login, string username, string password, string passwordEncrypted)
        {
            this.ConnectorInstance = connectorInstance;
            this.Login = login;
            this.Username = username;
            this.Password = password;
            this.PasswordEncrypted = passwordEncrypted;
        }

        /// <summary>
        /// Leaves every property null.
        /// </summary>
        public SharedConnectorUserSettings() {}

        public String ConnectorInstance { get; set; }

        public String Login { get; set; }

        public String Username { get; set; }

        public String Password { get; set; }

        public String PasswordEncrypted { get; set; }
    }
}
