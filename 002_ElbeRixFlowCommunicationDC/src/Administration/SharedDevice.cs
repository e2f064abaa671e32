using System;
using ElbeRix.Framework;

namespace ElbeRix.Flow.Communication.DC.Administration
{
    /// <summary>
    /// Represents a device to be shared with other client/server instances.
    /// </summary>
    public class SharedDevice
    {
        /// <summary>
        /// Needed for deserialization.
        /// </summary>
        public SharedDevice()
        {
        }

        /// <summary>
        /// Sets every field in one call, so a device sent to another instance carries its full
        /// state.
        /// </summary>
        public SharedDevice(SharedClientType type, string name, DateTime lastLogin, string lastUser, SharedDeviceStatus status, string deviceId)
        {
            this.Type = type;
            this.Name = name;
            // LastLogin is a value type and is never null; a device never used keeps
            // DateTime.MinValue.
            this.LastLogin = lastLogin;
            this.LastUser = lastUser;
            this.Status = status;
            // DeviceId, not Name, identifies the device, since names need not be unique.
            this.DeviceId = deviceId;
        }


        /// <summary>
        /// Gets the type of the client.
        /// </summary>
        [FriendlyName("Device Type")]
        public SharedClientType Type { get; set; }

        /// <summary>
        /// Gets the device's status.
        /// </summary>
        public SharedDeviceStatus Status { get; set; }

        /// <summary>
        /// Gets the name of the client.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the last user to use this client.
        /// </summary>
        [FriendlyName("Last User")]
        public string LastUser { get; set; }

        /// <summary>
        /// Gets the last login.
        /// </summary>
        [FriendlyName("Last Login Time")]
        public DateTime LastLogin { get; set; }

        /// <summary>
        /// Gets the device identifier.
        /// </summary>
        [FriendlyName("Identifier")]
        public string DeviceId { get; set; }
    }
}
