using System.IO;

/// <summary>
/// Table to client: the game status, sent just before the scene of that status.
/// </summary>
public struct CMD_GF_Option {
	public byte bGameStatus;

	public void Init(byte[] data) {
		bGameStatus = CmdStruct.Reader(data).ReadByte();
	}

	public byte[] ToArray() {
		BinaryWriter w = CmdStruct.Writer();
		w.Write(bGameStatus);
		return w.Bytes();
	}
}
