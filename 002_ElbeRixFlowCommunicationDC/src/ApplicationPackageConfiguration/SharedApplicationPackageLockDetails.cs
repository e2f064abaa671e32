/*
 * Pairs a key with a lock status flag.
 */
namespace ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration
{
    public class SharedApplicationPackageLockDetails
    {
        public string Key { get; set; }
        public bool LockStatus { get; set; }
    }
}
