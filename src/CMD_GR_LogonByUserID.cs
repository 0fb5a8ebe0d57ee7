using System.IO;

/// <summary>
/// Client to room: logon with the user id and the MD5 of the password.
/// </summary>
public struct CMD_GR_LogonByUserID {
	public uint dwLabbyVersion;
	public uint dwProcessVersion;
	public uint dwDeviceType;
	public uint dwUserID;
	/// <summary>Lowercase hex MD5 of the password, 33 bytes on the wire.</summary>
	public string szPassWord;
	/// <summary>Device id, 64 bytes on the wire.</summary>
	public string szComputerID;

	public void Init(byte[] data) {
		BinaryReader r = CmdStruct.Reader(data);
		dwLabbyVersion = r.ReadUInt32();
		dwProcessVersion = r.ReadUInt32();
		dwDeviceType = r.ReadUInt32();
		dwUserID = r.ReadUInt32();
		szPassWord = r.ReadString(33);
		szComputerID = r.ReadString(64);
	}

	public byte[] ToArray() {
		BinaryWriter w = CmdStruct.Writer();
		w.Write(dwLabbyVersion);
		w.Write(dwProcessVersion);
		w.Write(dwDeviceType);
		w.Write(dwUserID);
		w.Put(szPassWord, 33);
		w.Put(szComputerID, 64);
		return w.Bytes();
	}
}
