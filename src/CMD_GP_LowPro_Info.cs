using System.IO;

/// <summary>
/// Login server to client: the subsidy info; ITime &gt; 0 means the bankruptcy panel is shown.
/// </summary>
public struct CMD_GP_LowPro_Info {
	public long lGold;
	public int ITime;

	public void Init(byte[] data) {
		BinaryReader r = CmdStruct.Reader(data);
		lGold = r.ReadInt64();
		ITime = r.ReadInt32();
	}

	public byte[] ToArray() {
		BinaryWriter w = CmdStruct.Writer();
		w.Write(lGold);
		w.Write(ITime);
		return w.Bytes();
	}
}
