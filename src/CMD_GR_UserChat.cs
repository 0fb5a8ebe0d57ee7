using System.IO;

/// <summary>
/// Chat, both ways: the client sends its text, the room relays it to the table. A quick phrase is
/// sent as "[i]", so its index is the second character.
/// </summary>
public struct CMD_GR_UserChat {
	public uint dwSendUserID;
	public byte[] szChatMessage;

	public void Init(byte[] data) {
		BinaryReader r = CmdStruct.Reader(data);
		dwSendUserID = r.ReadUInt32();
		szChatMessage = r.ReadBytes(128);
	}

	public byte[] ToArray() {
		BinaryWriter w = CmdStruct.Writer();
		w.Write(dwSendUserID);
		w.Put(szChatMessage, 128);
		return w.Bytes();
	}
}
