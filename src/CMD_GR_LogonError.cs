using System.IO;

/// <summary>
/// Room to client: logon refused (reason text), or, with kind and server ids above 0, a redirect
/// to the room where the user is still seated. Also the body of sit failed.
/// </summary>
public struct CMD_GR_LogonError {
	public ushort wKindID;
	public ushort wServerID;
	public byte[] szErrorDescribe;

	public void Init(byte[] data) {
		BinaryReader r = CmdStruct.Reader(data);
		wKindID = r.ReadUInt16();
		wServerID = r.ReadUInt16();
		szErrorDescribe = r.ReadBytes(128);
	}

	public byte[] ToArray() {
		BinaryWriter w = CmdStruct.Writer();
		w.Write(wKindID);
		w.Write(wServerID);
		w.Put(szErrorDescribe, 128);
		return w.Bytes();
	}
}
