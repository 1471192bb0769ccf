// Stand-in for the Unity engine (assembly UnityEngine), written from the project's callers:
// SystemInfo, facts about the machine. The device identifier is derived from the machine's own
// identity, so it stays the same between runs on one machine.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string deviceId;

		public static string deviceUniqueIdentifier
		{
			get
			{
				if (deviceId == null)
				{
					string source = null;
					foreach (string f in new string[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
					{
						try { if (File.Exists(f)) { source = File.ReadAllText(f).Trim(); break; } }
						catch (Exception) { }
					}
					if (string.IsNullOrEmpty(source)) source = Environment.MachineName + "/" + Environment.UserName;
					using (SHA1 sha = SHA1.Create())
					{
						byte[] h = sha.ComputeHash(Encoding.UTF8.GetBytes(source));
						StringBuilder sb = new StringBuilder();
						foreach (byte b in h) sb.Append(b.ToString("x2"));
						deviceId = sb.ToString();
					}
				}
				return deviceId;
			}
		}

		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString() + (Environment.Is64BitOperatingSystem ? " 64bit" : string.Empty); } }
	}
}
