/// <summary>
/// Game status, user status, operation, gender and hand-size constants.
/// </summary>
public static class GameConstants {
	/// <summary>
	/// Table phases: the free scene is 0, and the mahjong phases run on from 100 to 104, so they
	/// never clash with it.
	/// </summary>
	public const int GAME_SCENE_FREE = 0;
	public const int GS_MJ_FREE = 100;
	public const int GS_MJ_PLAY = 101;
	public const int GS_MJ_PAIDUN = 102;
	public const int GS_MJ_HUANSANZHANG = 103;
	public const int GS_MJ_HUANJIA = 104;

	/// <summary>
	/// User status codes 0 to 3, small enough for GamePlayer's byte field cbUserStatus.
	/// </summary>
	public const int US_NULL = 0;
	public const int US_FREE = 1;
	public const int US_SIT = 2;
	public const int US_READY = 3;

	/// <summary>
	/// Operation codes; WIK_NULL, 0, means no operation.
	/// </summary>
	public const int WIK_NULL = 0;
	public const int WIK_PENG = 8;
	public const int WIK_CHI_HU = 64;

	public const int GENDER_MANKIND = 0;
	public const int GENDER_FEMALE = 1;

	public const int MAX_COUNT = 14;
}
