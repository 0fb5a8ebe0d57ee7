using System;

/// <summary>
/// Raw byte copies between buffers.
/// </summary>
public static class Memory {
	/// <summary>
	/// Copies length bytes from src[srcIndex] to dst[dstIndex].
	/// </summary>
	public static void CopyMemory(byte[] src, int srcIndex, byte[] dst, int dstIndex, int length) {
		Array.Copy(src, srcIndex, dst, dstIndex, length);
	}
}
