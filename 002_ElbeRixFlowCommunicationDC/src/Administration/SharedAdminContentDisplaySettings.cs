namespace ElbeRix.Flow.Communication.DC.Administration
{
    /// <summary>
    /// Admin screen sections that can be shown or hidden.
    /// </summary>
    public class SharedAdminContentDisplaySettings
    {
        /// <summary>
        /// Configure visibility of LDAP Configuration.
        /// </summary>
        public bool DisplayLDAPConfig { get; set; }
    }
}
