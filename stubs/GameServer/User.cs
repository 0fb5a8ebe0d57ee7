// Stand-in game server: a user, an account from server.json or a bot. P is the record the rooms
// send (seat, status, score, round counts) and the server's own state of the user.
using System;

public class User {
	public const byte Playing = 5;
	public GamePlayer P = new GamePlayer();
	/// <summary>Null for a bot.</summary>
	public AccountConfig Account;
	public Conn Conn;
	public Room Room;
	/// <summary>The table scene has asked for its option and scene since the last logon.</summary>
	public bool Entered;
	public int LastTable = -1;
	public DateTime SubsidyDay;

	public bool IsBot { get { return Account == null; } }
	public bool Seated { get { return P.wTableID != ushort.MaxValue; } }
	public string Name { get { return Utility.GetPlatfromEncodingString(P.szName); } }

	public User(uint id, string name, int gender, int face, int member, long score) {
		P.dwUserID = id;
		P.szName = CmdStruct.GetBytes(name);
		P.cbGender = (byte)gender;
		P.wFaceID = (ushort)face;
		P.cbMemberOrder = (byte)member;
		P.lScore = score;
		P.wTableID = P.wChairID = ushort.MaxValue;
		P.cbUserStatus = GameConstants.US_FREE;
	}

	public void Send(ushort main, ushort sub, byte[] body) {
		if (Conn != null)
			Conn.Send(main, sub, body);
	}

	public byte[] Status() {
		CMD_GR_UserStatus s = new CMD_GR_UserStatus();
		s.dwUserID = P.dwUserID;
		s.wTableID = P.wTableID;
		s.wChairID = P.wChairID;
		s.cbUserStatus = P.cbUserStatus;
		return s.ToArray();
	}

	public byte[] Score() {
		CMD_GR_UserScore s = new CMD_GR_UserScore();
		s.dwUserID = P.dwUserID;
		s.UserScore.lScore = P.lScore;
		s.UserScore.lWinCount = P.lWinCount;
		s.UserScore.lLostCount = P.lLostCount;
		s.UserScore.lDrawCount = P.lDrawCount;
		return s.ToArray();
	}
}
