/*
 * Flat device status event built from a SharedDevice, with the device's status and type turned
 * into strings.
 */
using ElbeRix.Flow.Communication.DC.Administration;
using System;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedDeviceStatusEvent
	{
		public string Type { get; set; }
		public string Status { get; set; }
		public bool IsNew { get; set; }
		public string Name { get; set; }
		public string DeviceId { get; set; }
		public string LastUser { get; set; }
		public DateTime LastLogin { get; set; }

		/// <summary>
		/// Copies the identifying and login fields and converts Status and Type with ToString, so
		/// the event holds their text form. isNew comes from the caller, not from the device, and a
		/// null sharedDevice throws NullReferenceException.
		/// </summary>
		public static SharedDeviceStatusEvent FromSharedDevice(SharedDevice sharedDevice, bool isNew)
		{
			return new SharedDeviceStatusEvent
			{
				IsNew = isNew,
				DeviceId = sharedDevice.DeviceId,
				LastLogin = sharedDevice.LastLogin,
				LastUser = sharedDevice.LastUser,
				Name = sharedDevice.Name,
				Status = sharedDevice.Status.ToString(),
				Type = sharedDevice.Type.ToString()
			};
		}
	}
}
