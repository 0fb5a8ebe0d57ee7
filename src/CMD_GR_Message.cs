using System.IO;

/// <summary>
/// Room to client: a system message; type bit 4096 (close room) or 16384 (global) closes the room
/// connection.
/// </summary>
public struct CMD_GR_Message {
	public ushort wMessageType;
	public byte[] szContent;

	public void Init(byte[] data) {
		BinaryReader r = CmdStruct.Reader(data);
		wMessageType = r.ReadUInt16();
		szContent = r.ReadBytes(256);
	}

	public byte[] ToArray() {
		BinaryWriter w = CmdStruct.Writer();
		w.Write(wMessageType);
		w.Put(szContent, 256);
		return w.Bytes();
	}
}
