// Stand-in for UnityEngine.SystemInfo: the device's unique identifier is made once and kept in the folder named by
// GAME_DATA_DIR (file DeviceId.txt), so it stays the same across runs of one installation, as on a device.
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string deviceId;

		public static string deviceUniqueIdentifier
		{
			get
			{
				if (deviceId != null) return deviceId;
				string file = Path.Combine(Application.dataDirectory, "DeviceId.txt");
				if (File.Exists(file)) deviceId = File.ReadAllText(file).Trim();
				if (string.IsNullOrEmpty(deviceId))
				{
					deviceId = Guid.NewGuid().ToString("N");
					File.WriteAllText(file, deviceId);
				}
				return deviceId;
			}
		}
		// Forgets the identifier read, so the file is read again (a restarted program, or another GAME_DATA_DIR).
		public static void Reload() { deviceId = null; }
	}
}
