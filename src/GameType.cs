/// <summary>
/// Game kinds; a value is the kind id of the servers.
/// </summary>
public enum GameType {
	NONE = 0,
	SDR5A = 1,
	SDR3A = 2,
	SDRSDZ = 3,
	SDRSBG = 4,
	LordLand = 5,
	Chat = 6,
	XueLiu = 3001
}
