// Stand-in for UnityEngine (engine stand-in): Screen (a phone held upright, 720x1280) and SystemInfo.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; } = 720;
		public static int height { get; } = 1280;
	}

	public static class SystemInfo
	{
		public const string unsupportedIdentifier = "n/a";

		private static string deviceId;

		public static string operatingSystem
		{
			get { return RuntimeInformation.OSDescription; }
		}

		// The machine's product name where the system tells it.
		public static string deviceModel
		{
			get
			{
				const string dmi = "/sys/devices/virtual/dmi/id/product_name";
				string model = File.Exists(dmi) ? File.ReadAllText(dmi).Trim() : "";
				return model.Length > 0 ? model : unsupportedIdentifier;
			}
		}

		// Stable for this machine and user: a hash of their names.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (deviceId == null)
				{
					byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
					deviceId = Convert.ToHexString(hash).ToLowerInvariant();
				}
				return deviceId;
			}
		}
	}
}
