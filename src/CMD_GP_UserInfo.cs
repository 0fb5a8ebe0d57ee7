using System.IO;

/// <summary>
/// Login server to client: the user's info (name, gender, coins, bank gold).
/// </summary>
public struct CMD_GP_UserInfo {
	public uint dwUserID;
	public byte cbGender;
	public long lScore;
	public long lBankGold;
	public byte[] szAccounts;

	public void Init(byte[] data) {
		BinaryReader r = CmdStruct.Reader(data);
		dwUserID = r.ReadUInt32();
		cbGender = r.ReadByte();
		lScore = r.ReadInt64();
		lBankGold = r.ReadInt64();
		szAccounts = r.ReadBytes(32);
	}

	public byte[] ToArray() {
		BinaryWriter w = CmdStruct.Writer();
		w.Write(dwUserID);
		w.Write(cbGender);
		w.Write(lScore);
		w.Write(lBankGold);
		w.Put(szAccounts, 32);
		return w.Bytes();
	}
}
