using System.IO;

/// <summary>
/// Client to room: sit at a table and chair (0xFFFF both = any free seat). The 33-byte table
/// password comes last, so the first Size - 33 bytes are the request without it.
/// </summary>
public struct CMD_GR_UserSitReq {
	public ushort wTableID;
	public ushort wChairID;
	public byte cbPassLen;
	public byte[] szTablePass;

	public static readonly int Size = new CMD_GR_UserSitReq().ToArray().Length;

	public void Init(byte[] data) {
		BinaryReader r = CmdStruct.Reader(data);
		wTableID = r.ReadUInt16();
		wChairID = r.ReadUInt16();
		cbPassLen = r.ReadByte();
		szTablePass = r.ReadBytes(33);
	}

	public byte[] ToArray() {
		BinaryWriter w = CmdStruct.Writer();
		w.Write(wTableID);
		w.Write(wChairID);
		w.Write(cbPassLen);
		w.Put(szTablePass, 33);
		return w.Bytes();
	}
}
