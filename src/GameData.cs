using System.Collections.Generic;

/// <summary>
/// My table: my chair and table, and copies of the table's players by chair.
/// </summary>
public class GameData {
	public int meChairID;
	public ushort meTableID = ushort.MaxValue;
	public Dictionary<int, GamePlayer> playersByChairID = new Dictionary<int, GamePlayer>();

	public void ClearPlayer() {
		playersByChairID.Clear();
	}

	/// <summary>
	/// Adds or replaces the player on its chair.
	/// </summary>
	public void AddPlayer(GamePlayer player) {
		playersByChairID[player.wChairID] = player;
	}
}
