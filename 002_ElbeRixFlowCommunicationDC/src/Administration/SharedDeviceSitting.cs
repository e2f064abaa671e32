/*
 * Pairs a device with a flag telling whether that pairing is active; the parameterless constructor
 * leaves the device null.
 */
namespace ElbeRix.Flow.Communication.DC.Administration
{
    public class SharedDeviceSitting
    {
        public SharedDeviceSitting()
        {
        }

        public SharedDeviceSitting(SharedDevice device, bool isActive)
        {
            this.Device = device;
            this.IsActive = isActive;
        }

        public bool IsActive { get; set; }

        public SharedDevice Device { get; set; }
    }
}
