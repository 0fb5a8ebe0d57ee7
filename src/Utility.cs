using System;
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// Small helpers: delayed callbacks, GBK text of protocol fields, server addresses.
/// </summary>
public static class Utility {
	/// <summary>
	/// Coroutine for StartCoroutine: waits the seconds, then calls the callback.
	/// </summary>
	public static IEnumerator Wait(float seconds, Action callback) {
		yield return new WaitForSeconds(seconds);
		callback();
	}

	/// <summary>
	/// The GBK text of a fixed-length field, up to its first 0 byte.
	/// </summary>
	public static string GetPlatfromEncodingString(byte[] data) {
		int len = Array.IndexOf(data, (byte)0);
		return Encoding.GetEncoding(936).GetString(data, 0, len < 0 ? data.Length : len);
	}

	/// <summary>
	/// Dotted address of an IPv4 address held lowest byte first (127.0.0.1 is 0x0100007F).
	/// </summary>
	public static string Int2IP(int ip) {
		return (ip & 0xFF) + "." + ((ip >> 8) & 0xFF) + "." + ((ip >> 16) & 0xFF) + "." + ((ip >> 24) & 0xFF);
	}
}
