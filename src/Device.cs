using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Identity of this machine for the room logon.
/// </summary>
public static class Device {
	/// <summary>
	/// A stable id: the MD5 of the machine name, as hex.
	/// </summary>
	public static string GetDeviceUniqueIdentifier() {
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName)));
	}
}
