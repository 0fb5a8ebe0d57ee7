using System.IO;

/// <summary>
/// Login server to client: the subsidy claim's result (0 = granted, else the reason text).
/// </summary>
public struct CMD_GP_LowPro_Return {
	public byte cbReturnValue;
	public byte[] szDescribeString;

	public void Init(byte[] data) {
		BinaryReader r = CmdStruct.Reader(data);
		cbReturnValue = r.ReadByte();
		szDescribeString = r.ReadBytes(128);
	}

	public byte[] ToArray() {
		BinaryWriter w = CmdStruct.Writer();
		w.Write(cbReturnValue);
		w.Put(szDescribeString, 128);
		return w.Bytes();
	}
}
