/*
 * Reads and writes a user's score record as little-endian fields in one fixed order: user id,
 * score, then win, loss and draw counts. Init and ToArray must keep that order together.
 */
using System.IO;

/// <summary>
/// Room to client: a user's score and round counts.
/// </summary>
public struct CMD_GR_UserScore {
	/// <summary>
	/// Score value of one user.
	/// </summary>
	public struct tagUserScore {
		public long lScore;
		public int lWinCount;
		public int lLostCount;
		public int lDrawCount;

		/// <summary>
		/// Only the score is shown, not the counts.
		/// </summary>
		public override string ToString() {
			return lScore.ToString();
		}
	}

	public uint dwUserID;
	public tagUserScore UserScore;

	/// <summary>
	/// Serializing a default record gives 4 + 8 + 3 × 4 = 24 bytes.
	/// </summary>
	public static readonly int Size = new CMD_GR_UserScore().ToArray().Length;

	public void Init(byte[] data) {
		BinaryReader r = CmdStruct.Reader(data);
		dwUserID = r.ReadUInt32();
		UserScore.lScore = r.ReadInt64();
		UserScore.lWinCount = r.ReadInt32();
		UserScore.lLostCount = r.ReadInt32();
		UserScore.lDrawCount = r.ReadInt32();
	}

	public byte[] ToArray() {
		BinaryWriter w = CmdStruct.Writer();
		w.Write(dwUserID);
		w.Write(UserScore.lScore);
		w.Write(UserScore.lWinCount);
		w.Write(UserScore.lLostCount);
		w.Write(UserScore.lDrawCount);
		return w.Bytes();
	}
}
