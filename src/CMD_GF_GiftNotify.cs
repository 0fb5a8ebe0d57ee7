using System.IO;

/// <summary>
/// Table to client: a gift (1001 rose, 1002 thumb, 1003 shoes, 1004 bomb) from one user to
/// another; bSuccess 1 = given.
/// </summary>
public struct CMD_GF_GiftNotify {
	public byte bSuccess;
	public uint dwSendUserID;
	public uint dwRcvUserID;
	public ushort wGiftID;

	public void Init(byte[] data) {
		BinaryReader r = CmdStruct.Reader(data);
		bSuccess = r.ReadByte();
		dwSendUserID = r.ReadUInt32();
		dwRcvUserID = r.ReadUInt32();
		wGiftID = r.ReadUInt16();
	}

	public byte[] ToArray() {
		BinaryWriter w = CmdStruct.Writer();
		w.Write(bSuccess);
		w.Write(dwSendUserID);
		w.Write(dwRcvUserID);
		w.Write(wGiftID);
		return w.Bytes();
	}
}
