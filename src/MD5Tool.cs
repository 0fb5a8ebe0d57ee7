using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 digests of passwords as sent on the wire.
/// </summary>
public static class MD5Tool {
	/// <summary>
	/// The lowercase hex MD5 of the text's UTF-8 bytes (32 characters).
	/// </summary>
	public static string Encrypt(string text) {
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
		StringBuilder sb = new StringBuilder();
		foreach (byte b in hash) {
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}
}
