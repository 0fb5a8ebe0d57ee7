using System.IO;

/// <summary>
/// Room to client: a user's status (0 left, 1 free, 2 sit, 3 ready, 5 playing) and seat;
/// UInt16.MaxValue table/chair = not seated.
/// </summary>
public struct CMD_GR_UserStatus {
	public uint dwUserID;
	public ushort wTableID;
	public ushort wChairID;
	public byte cbUserStatus;

	public void Init(byte[] data) {
		BinaryReader r = CmdStruct.Reader(data);
		dwUserID = r.ReadUInt32();
		wTableID = r.ReadUInt16();
		wChairID = r.ReadUInt16();
		cbUserStatus = r.ReadByte();
	}

	public byte[] ToArray() {
		BinaryWriter w = CmdStruct.Writer();
		w.Write(dwUserID);
		w.Write(wTableID);
		w.Write(wChairID);
		w.Write(cbUserStatus);
		return w.Bytes();
	}
}
