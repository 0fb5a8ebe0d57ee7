using System.IO;

/// <summary>
/// Client to login server: ask for the subsidy info, or claim the subsidy.
/// </summary>
public struct CMD_GP_LowPro_Req {
	public uint dwUserID;

	public void Init(byte[] data) {
		dwUserID = CmdStruct.Reader(data).ReadUInt32();
	}

	public byte[] ToArray() {
		BinaryWriter w = CmdStruct.Writer();
		w.Write(dwUserID);
		return w.Bytes();
	}
}
