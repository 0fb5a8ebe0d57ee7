/// <summary>
/// Tile face style chosen by the player.
/// </summary>
public enum CardPatternType {
	Normal,
	Salix
}
