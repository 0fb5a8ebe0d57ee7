using System.Collections.Generic;

/// <summary>
/// The users of the room I am logged on to, by user id.
/// </summary>
public class RoomData {
	private Dictionary<uint, GamePlayer> players = new Dictionary<uint, GamePlayer>();

	/// <summary>
	/// The user, or null when not in the room.
	/// </summary>
	public GamePlayer GetPlayer(uint userId) {
		GamePlayer player;
		players.TryGetValue(userId, out player);
		return player;
	}

	public void AddPlayer(GamePlayer player) {
		players[player.dwUserID] = player;
	}

	public void SetPlayer(uint userId, GamePlayer player) {
		players[userId] = player;
	}

	public void RemovePlayer(uint userId) {
		players.Remove(userId);
	}

	public Dictionary<uint, GamePlayer> GetRoomPlayers() {
		return players;
	}

	public void ClearPlayer() {
		players.Clear();
	}
}
