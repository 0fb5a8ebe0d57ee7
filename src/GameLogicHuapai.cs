/// <summary>
/// Tile value helpers: the high nibble is the suit (0..2), the low nibble the rank (1..9).
/// </summary>
public static class GameLogicHuapai {
	/// <summary>
	/// Index 0..26 of a tile, e.g. 0x15 (21) gives 13.
	/// </summary>
	public static int SwitchToCardIndex(int value) {
		return GetCardColor(value) * 9 + (value & 15) - 1;
	}

	public static int GetCardColor(int value) {
		return value >> 4;
	}

	/// <summary>
	/// Sprite of the tile face, e.g. 0x15 gives "card13".
	/// </summary>
	public static string GetCardSpriteName(int value) {
		return "card" + SwitchToCardIndex(value).ToString("D2");
	}
}
