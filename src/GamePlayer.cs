using System.IO;

/// <summary>
/// A user in the room: the record the room sends for user come and logon finish.
/// UInt16.MaxValue table/chair = not seated.
/// </summary>
public class GamePlayer {
	public uint dwUserID;
	public ushort wTableID;
	public ushort wChairID;
	public byte cbUserStatus;
	public byte cbGender;
	public ushort wFaceID;
	public byte[] szName;
	public long lScore;
	public byte cbMemberOrder;
	public int lWinCount;
	public int lLostCount;
	public int lDrawCount;

	public static readonly int Size = new GamePlayer().ToArray().Length;

	public void Init(byte[] data) {
		BinaryReader r = CmdStruct.Reader(data);
		dwUserID = r.ReadUInt32();
		wTableID = r.ReadUInt16();
		wChairID = r.ReadUInt16();
		cbUserStatus = r.ReadByte();
		cbGender = r.ReadByte();
		wFaceID = r.ReadUInt16();
		szName = r.ReadBytes(32);
		lScore = r.ReadInt64();
		cbMemberOrder = r.ReadByte();
		lWinCount = r.ReadInt32();
		lLostCount = r.ReadInt32();
		lDrawCount = r.ReadInt32();
	}

	public byte[] ToArray() {
		BinaryWriter w = CmdStruct.Writer();
		w.Write(dwUserID);
		w.Write(wTableID);
		w.Write(wChairID);
		w.Write(cbUserStatus);
		w.Write(cbGender);
		w.Write(wFaceID);
		w.Put(szName, 32);
		w.Write(lScore);
		w.Write(cbMemberOrder);
		w.Write(lWinCount);
		w.Write(lLostCount);
		w.Write(lDrawCount);
		return w.Bytes();
	}

	/// <summary>
	/// A copy for the table's player list, so later room updates do not change it.
	/// </summary>
	public GamePlayer Clone() {
		return (GamePlayer)MemberwiseClone();
	}
}
