using System.IO;

/// <summary>
/// Tailor room to client: one table of the table list (a list is these records back to back).
/// </summary>
public struct CMD_GR_TableInfo {
	public ushort wTableID;
	public ushort wKindID;
	public byte cbTableLock;
	public byte cbPlayStatus;
	public byte cbPeopleCount;
	public ushort wFreeChair;

	public static readonly int Size = new CMD_GR_TableInfo().ToArray().Length;

	public void Init(byte[] data) {
		BinaryReader r = CmdStruct.Reader(data);
		wTableID = r.ReadUInt16();
		wKindID = r.ReadUInt16();
		cbTableLock = r.ReadByte();
		cbPlayStatus = r.ReadByte();
		cbPeopleCount = r.ReadByte();
		wFreeChair = r.ReadUInt16();
	}

	public byte[] ToArray() {
		BinaryWriter w = CmdStruct.Writer();
		w.Write(wTableID);
		w.Write(wKindID);
		w.Write(cbTableLock);
		w.Write(cbPlayStatus);
		w.Write(cbPeopleCount);
		w.Write(wFreeChair);
		return w.Bytes();
	}
}
