using System.IO;

/// <summary>
/// Table to client: a bugle message with its sender's name.
/// </summary>
public struct CMD_GF_BugleProperty {
	public byte[] szUserName;
	public byte[] szContext;

	public void Init(byte[] data) {
		BinaryReader r = CmdStruct.Reader(data);
		szUserName = r.ReadBytes(32);
		szContext = r.ReadBytes(256);
	}

	public byte[] ToArray() {
		BinaryWriter w = CmdStruct.Writer();
		w.Put(szUserName, 32);
		w.Put(szContext, 256);
		return w.Bytes();
	}
}
