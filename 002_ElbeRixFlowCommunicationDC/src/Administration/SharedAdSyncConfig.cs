/*
 * Links a directory group to a role path and a script for one sync source.
 */
namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedAdSyncConfig
    {
        public string Group { get; set; }

        public string RolePath { get; set; }

        public string Script { get; set; }

        public SharedSyncSource SharedSyncSource { get; set; }
    }
}
