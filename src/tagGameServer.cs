/// <summary>
/// A game server (room) from the settings: address, kind, type (2 gold/tailor, 4 match, 16 timed
/// match), level (0 gold, 1 tailor, 2 free, 3 chat), GBK name and entry limit.
/// </summary>
public class tagGameServer {
	public uint dwServerAddr;
	public ushort wServerPort;
	public ushort wKindID;
	public ushort wServerID;
	public ushort wServerType;
	public byte cbRoomLev;
	public byte[] szServerName;
	public long IEnterLimitScore;
}
