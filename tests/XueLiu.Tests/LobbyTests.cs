using UnityEngine;
using Xunit;

/// <summary>The start and the lobby (JOBS.md J1-J10).</summary>
public class LobbyTests
{
	[Fact]
	public void J1_StartAsksForUserInfoThenOpensTheLobby()
	{
		using (Game game = new Game()) {
			Assert.Equal("川妹子", DataManager.Instance.UserData.dtp_user_accounts);
			Assert.NotNull(Game.Find("UI Root/Rooms/XueLiu"));
			Assert.NotNull(Game.Find("UI Root/Rooms/Tailor"));
			Assert.NotNull(Game.Find("UI Root/Rooms/Match"));
			Assert.NotNull(Game.Find("Managers"));
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void J2_GoldRoomTileSeatsThePlayerAndLoadsTheTable()
	{
		using (Game game = new Game()) {
			game.EnterTable();
			Assert.Equal(1, DataManager.Instance.GameData.meChairID);
			Assert.Equal(0, EngineHost.Errors);
		}
	}
}
