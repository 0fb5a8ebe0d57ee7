using System.IO;

/// <summary>
/// Client to login server: ask for the user's info.
/// </summary>
public struct CMD_GP_GetUserInfo {
	public uint dwUserID;
	/// <summary>Lowercase hex MD5 of the password, 33 bytes on the wire.</summary>
	public string szPassWord;

	public void Init(byte[] data) {
		BinaryReader r = CmdStruct.Reader(data);
		dwUserID = r.ReadUInt32();
		szPassWord = r.ReadString(33);
	}

	public byte[] ToArray() {
		BinaryWriter w = CmdStruct.Writer();
		w.Write(dwUserID);
		w.Put(szPassWord, 33);
		return w.Bytes();
	}
}
