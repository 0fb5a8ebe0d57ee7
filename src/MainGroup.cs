/// <summary>
/// Lobby groups that UIManage.ShowMainGroup opens.
/// </summary>
public enum MainGroup {
	TailorGroup,
	MatchGroup
}
