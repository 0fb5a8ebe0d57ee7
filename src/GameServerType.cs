/// <summary>
/// Room categories filtered by RoomManager.GetServers.
/// </summary>
public enum GameServerType {
	Gold,
	Match,
	MatchT,
	Tailor,
	Free,
	Chat
}
