using UnityEngine;

/// <summary>
/// Client-wide state shared between the lobby, the rooms and the table.
/// </summary>
public static class Global {
	/// <summary>
	/// Which lobby group was opened last.
	/// </summary>
	public enum EnumMainUIGroupState {
		TailorGroup,
		MatchGroup
	}

	public static CardPatternType playerCardPatternType;
	public static GameType currentGameType;
	/// <summary>
	/// Server type of the room: 2 gold/tailor, 4 fixed-time match, 16 timed match.
	/// </summary>
	public static int serverType;
	public static bool isTailor;
	public static bool isChangeTable;
	public static string GameRoomIP;
	public static ushort GameRoomPort;
	public static EnumMainUIGroupState MainUIGroupState;
	/// <summary>
	/// 1 while the client itself is closing the socket, so the close raises no alert.
	/// </summary>
	public static int closeScoket;
	public static string MatchMsg;
	public static string lastSceneName;
	/// <summary>
	/// The scene the Loading scene opens next.
	/// </summary>
	public static string loadSceneName;
	/// <summary>
	/// Entry limit of the room the player is in.
	/// </summary>
	public static long EnterLimitScore;
	public static bool changeTableEanble = true;
	public static int changeTableCount;
	public static bool isGotoFreeRoom;
	public static bool isExitRoom;
	public static bool isVIP;
	public static int RoseCount;
	public static int ThumbCount;
	public static int ShooseCount;
	public static int BombCount;
	public static int LaBaCount;
	/// <summary>
	/// World position a gift prop flies to.
	/// </summary>
	public static Vector3 TargetPosition;
}
