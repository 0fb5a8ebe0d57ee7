/*
 * Drives the client through the start scene and the lobby against the stub server that each Game
 * builds. Each test constructs a Game, which logs on as account 1001 unless told otherwise, loads
 * Start and waits for the lobby. The test then clicks UI paths and runs frames with RunUntil or
 * Run until objects appear. Finally it asserts on DataManager, RoomManager, the socket and the
 * server's own User state. The using blocks dispose each Game, so tests that need two clean starts
 * build two Games in a row. The helpers at the end read panel texts and tailor rows, open the
 * tailor room, and make a refused port.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>The start and the lobby (JOBS.md J1-J10).</summary>
public class LobbyTests
{
	/// <summary>
	/// Path of the gold room tile: clicked to enter, and also looked up to tell that the lobby is
	/// back.
	/// </summary>
	const string Gold = "UI Root/Rooms/XueLiu";

	[Fact]
	public void J1_StartAsksForUserInfoThenOpensTheLobby()
	{
		using (Game game = new Game()) {
			// Game logs on as account 1001 by default, so this is the name the client stored for
			// that account.
			Assert.Equal("川妹子", DataManager.Instance.UserData.dtp_user_accounts);
			Assert.NotNull(Game.Find("UI Root/Rooms/XueLiu"));
			Assert.NotNull(Game.Find("UI Root/Rooms/Tailor"));
			Assert.NotNull(Game.Find("UI Root/Rooms/Match"));
			Assert.NotNull(Game.Find("Managers"));
			// Each test ends by asserting that EngineHost recorded no errors during the whole
			// flow.
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void J2_GoldRoomTileSeatsThePlayerAndLoadsTheTable()
	{
		using (Game game = new Game()) {
			int connects = 0;
			// Counts only ConnectSuccess events, so the two clicks below must open exactly one
			// connection (checked after the table opens).
			EventDispatcher.addNetErrorEventHandler(e => connects += e == SocketEvent.ConnectSuccess ? 1 : 0);
			Game.Click(Gold);
			Game.Click(Gold);
			bool loading = false;
			Assert.True(game.RunUntil(() => {
				GameObject root = Game.Find("UI Root");
				// Latched with |= because the LoadingManager is only on UI Root while the load
				// runs; testing it once at the end would miss it.
				loading |= root != null && root.GetComponent<LoadingManager>() != null;
				return xueliuManager.Instance != null && Game.Find("UI Root/GameUI/Player1") != null;
			}), "the table did not open");
			Assert.True(loading, "the table did not load through Loading");
			Assert.Equal(1, connects);
			Assert.Equal(2, DataManager.Instance.RoomData.GetPlayer(1001).cbUserStatus);
			Assert.Equal(1, DataManager.Instance.GameData.meChairID);
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void J2_GoldRoomTileAlertsWithoutServerAndOnRefusedConnection()
	{
		// The connect timeout (连接超时…) is not tested: SocketManage waits a fixed 5 s for it.
		using (Game game = new Game()) {
			// Drops kind 3001's level-0, type-2 entries so the tile finds no server; the alert is
			// read right after the click with no frames run, so it is shown at once.
			DataManager.Instance.listGameServer[3001].RemoveAll(s => s.cbRoomLev == 0 && s.wServerType == 2);
			Game.Click(Gold);
			Assert.Equal("未开启该类别房间", Message("Alert"));
		}
		using (Game game = new Game()) {
			// A port whose listener has just stopped, so connecting to it is refused; every
			// kind-3001 server is pointed there.
			ushort closed = ClosedPort();
			DataManager.Instance.listGameServer[3001].ForEach(s => s.wServerPort = closed);
			Game.Click(Gold);
			Assert.Equal("连接失败，请稍后再试或联系客服", Message("Alert"));
			game.Run(0.1);
			// After the refusal the Loading panel must not be left open.
			Assert.Null(Game.Find("Loading(Clone)"));
		}
	}

	[Fact]
	public void J3_RoomLogonErrorsRedirectsAndReturnsToTheTable()
	{
		using (Game game = new Game()) {
			Game.Click("UI Root/Rooms/Match");
			game.Run(0.2);
			// A wrong password makes the match room refuse the logon; the correct one is restored
			// before the second try.
			DataManager.Instance.UserData.password = "654321";
			Game.Click("UI Root/MatchGroup/Match");
			Assert.True(game.RunUntil(() => Game.Find("Alert(Clone)") != null));
			Assert.Equal("帐号或密码错误，请重新登录", Message("Alert"));
			DataManager.Instance.UserData.password = "123456";
			Game.Click("UI Root/MatchGroup/Match");
			Assert.True(game.RunUntil(() => xueliuMatchManager.Instance != null && Game.Find("UI Root/GameUI/Player1") != null));
			Game.Click("UI Root/GameUI/btn_Start");
			User me = game.Server.Find(1001);
			Assert.True(game.RunUntil(() => me.Room.Tables[me.P.wTableID].Phase != GameConstants.GAME_SCENE_FREE));
			// The line drops mid-round: the match room keeps the seat; the table sends the user to the lobby.
			lock (game.Server.Sync) {
				me.Conn.Close();
			}
			Assert.True(game.RunUntil(() => Game.Find("MessageBox(Clone)") != null));
			Game.Click("MessageBox(Clone)/OK");
			Assert.True(game.RunUntil(() => Game.Find(Gold) != null));
			game.Run(0.2);
			bool matchGroup = false;
			// Records whether the match group panel is open when the logon error arrives, which is
			// the redirect path the gold tile takes here.
			EventDispatcher.addUserLogonErrorEventHandler(e => matchGroup = Game.Find("UI Root/MatchGroup") != null);
			Game.Click(Gold);
			Assert.True(game.RunUntil(() => xueliuMatchManager.Instance != null && Game.Find("UI Root/GameUI/Player1") != null),
				"the redirect did not reach the match table");
			Assert.True(matchGroup);
			// The user's server-side room is still the match room (server 4), and the client is
			// back at the seat that room kept.
			Assert.Equal(4, me.Room.Config.serverId);
			Assert.Equal(me.P.wTableID, DataManager.Instance.GameData.meTableID);
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void J4_LowCoinsOfferTheSafeBoxOrTheSubsidy()
	{
		// Account 1003's offer appears with no frames run, while 1002's needs RunUntil, so the
		// subsidy offer waits for a server reply.
		using (Game game = new Game(null, 1003)) {
			Game.Click(Gold);
			Assert.Equal("您的金币少于1000,无法进入房间,是否去保险箱取钱", Message("MessageBox"));
			Game.Click("MessageBox(Clone)/OK");
			Assert.NotNull(Game.Find("SafeBox(Clone)"));
		}
		using (Game game = new Game(null, 1002)) {
			Game.Click(Gold);
			Assert.True(game.RunUntil(() => Game.Find("MessageBox(Clone)") != null));
			Assert.Equal("您的金币少于1000无法进入房间,是否领取低保？", Message("MessageBox"));
			Game.Click("MessageBox(Clone)/OK");
			// Claiming the subsidy updates the client's coins to 2500, followed by the success
			// alert.
			Assert.True(game.RunUntil(() => DataManager.Instance.UserData.gameScore == 2500));
			Assert.Equal("领取成功", Message("Alert"));
		}
	}

	[Fact]
	public void J5_ScoreBelowTheRoomLimitOffersTheSafeBox()
	{
		using (Game game = new Game()) {
			game.EnterTable();
			// Account 1001 starts with 50000 coins, so subtracting 49500 leaves 500. Both the user
			// data and the room's player record must show that value.
			game.Server.Command("score 1001 -49500");
			Assert.True(game.RunUntil(() => Game.Find("MessageBox(Clone)") != null));
			Assert.Equal("现金不够了,是否去保险箱取？", Message("MessageBox"));
			Assert.Equal(500, DataManager.Instance.UserData.gameScore);
			Assert.Equal(500, DataManager.Instance.RoomData.GetPlayer(1001).lScore);
			Game.Click("MessageBox(Clone)/OK");
			Assert.True(game.RunUntil(() => Game.Find(Gold) != null && Game.Find("SafeBox(Clone)") != null));
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void J6_SitFailedAlertsTheServersReasonAndClosesTheSocket()
	{
		using (Game game = new Game()) {
			OpenTailor(game);
			Game.Click("Grid/Table2");
			game.Run(0.2);
			// Table 2 is locked and "1" is not its password, so the server refuses the seat and
			// the client closes the socket.
			Game.Click("InputPassword(Clone)/1");
			Game.Click("InputPassword(Clone)/OK");
			Assert.True(game.RunUntil(() => Game.Find("Alert(Clone)") != null));
			Assert.Equal("桌子密码错误", Message("Alert"));
			Assert.False(SocketManage.Instance.GetConnected());
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void J7_SystemMessageWithCloseFlagClosesTheRoom()
	{
		using (Game game = new Game()) {
			game.EnterTable();
			// Flag 4096 in a system message makes the client drop the room connection and show the
			// disconnect box.
			game.Server.Command("sysmsg 4096 房间维护");
			Assert.True(game.RunUntil(() => Game.Find("MessageBox(Clone)") != null));
			Assert.Equal("断开连接！", Message("MessageBox"));
			Assert.False(SocketManage.Instance.GetConnected());
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void J8_TailorRoomListsTablesAndSeatsWithThePassword()
	{
		using (Game game = new Game()) {
			OpenTailor(game);
			// Row yields "id people/4 kind lockSprite"; an unlocked row has an empty sprite name,
			// hence the trailing space.
			Assert.Equal("1 2/4 血流 ", Row("Table1"));
			Assert.Equal("2 1/4 血流 room_lock_logo", Row("Table2"));
			Assert.Equal("4 4/4 血流 ", Row("Table4"));
			Assert.Equal(4, Game.Find("UI Root/TailorGroup/Grid").transform.childCount);
			Game.Click("Grid/Table4");
			Assert.Equal("房间已满", Message("Alert"));
			// Table 1's players leave: its row goes and the rows below move up.
			Room room = game.Server.Rooms.Find(r => r.Config.level == 1);
			lock (game.Server.Sync) {
				room.StandUp(Array.Find(room.Tables[0].Seats, s => s != null));
			}
			Assert.True(game.RunUntil(() => Game.Find("Grid/Table1") == null));
			// The rows sit 80 units apart. Once Table1 goes, Table2 takes y 0, Table3 -80 and
			// Table4 -160.
			Assert.Equal(0f, Game.Find("Grid/Table2").transform.localPosition.y);
			Assert.Equal(-160f, Game.Find("Grid/Table4").transform.localPosition.y);
			Game.Click("Grid/Table2");
			game.Run(0.2);
			// Key trace: 8, 88, 888, 8889, then Del gives 888, then 8 gives 8888, which the label
			// must show.
			foreach (string key in new[] { "8", "8", "8", "9", "Del", "8" }) {
				Game.Click("InputPassword(Clone)/" + key);
			}
			Assert.Equal("8888", Game.Text("InputPassword(Clone)/Password"));
			Game.Click("InputPassword(Clone)/OK");
			Assert.True(game.RunUntil(() => xueliuManager.Instance != null && Game.Find("UI Root/GameUI/Player1") != null));
			// Table IDs are zero-based: the Table2 row is table 1.
			Assert.Equal(1, DataManager.Instance.GameData.meTableID);
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void J9_MatchRoomPlaysTheMatchTableWithItsResultPanel()
	{
		using (Game game = new Game()) {
			Game.Click("UI Root/Rooms/Match");
			Assert.NotNull(Game.Find("UI Root/MatchGroup"));
			game.Run(0.2);
			Game.Click("UI Root/MatchGroup/Match");
			Assert.True(game.RunUntil(() => xueliuMatchManager.Instance != null && Game.Find("UI Root/GameUI/Player1") != null));
			Game.Click("UI Root/GameUI/btn_Start");
			game.Run(1);
			// Turning on trusteeship lets the round play itself; the 30 s limit is wider than the
			// default 15.
			Game.Click("UI Root/GameUI/btn_bTruest");
			Assert.True(game.RunUntil(() => Game.Find("GameEnd(Clone)") != null, 30), "the round did not end");
			game.Run(0.2);
			// A match table's result panel offers play-again but not change-table.
			Assert.Null(Game.Find("GameEnd(Clone)/btn_ExchangeTable"));
			Assert.NotNull(Game.Find("GameEnd(Clone)/btn_ReStart"));
			// J5 on a match server: the score message keeps the win and round counts.
			GamePlayer p = game.Server.Find(1001).P;
			Assert.True(game.RunUntil(() => RoomManager.Instance.TotleRound == 1));
			Assert.Equal(p.lWinCount, RoomManager.Instance.WinRound);
			// Play-again at a match table changes table.
			xueliuMatchManager first = xueliuMatchManager.Instance;
			Game.Click("GameEnd(Clone)/btn_ReStart");
			Assert.True(game.RunUntil(() => xueliuMatchManager.Instance != null && xueliuMatchManager.Instance != first && Game.Find("UI Root/GameUI/Player1") != null), "play-again did not change table");
			Game.Click("UI Root/GameUI/Title/btn_Exit");
			// Leaving a match table asks for confirmation first; the later timed-match exit does
			// not.
			Game.Click("UI Root/MessageBox(Clone)/OK");
			Assert.True(game.RunUntil(() => Game.Find("UI Root/Rooms/Match") != null));
			// A timed match after a fixed-time one drops play-again; its exit leaves at once.
			game.Run(0.2);
			Game.Click("UI Root/Rooms/Match");
			game.Run(0.2);
			Game.Click("UI Root/MatchGroup/MatchT");
			Assert.True(game.RunUntil(() => xueliuMatchManager.Instance != null && Game.Find("UI Root/GameUI/Player1") != null));
			// The panel the table shows at game end (xueliuManager.GameEndEvent).
			GameObject end = UIManage.Instance.ShowPanel("Prefabs/XueLiu/Common/GameEnd");
			game.Run(0.2);
			Assert.Null(Game.Find("GameEnd(Clone)/btn_ReStart"));
			Assert.Null(Game.Find("GameEnd(Clone)/btn_ExchangeTable"));
			Assert.Equal(end.transform.FindChild("btn_ExchangeTable").localPosition, Game.Find("GameEnd(Clone)/btn_Exit").transform.localPosition);
			Game.Click("GameEnd(Clone)/btn_Exit");
			// The socket is already closed right after the click, with no frames run.
			Assert.False(SocketManage.Instance.GetConnected());
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void J10_FreeRoomCallAlertsWithoutServerAndJoinsItsServer()
	{
		using (Game game = new Game()) {
			// With no free-room server set, the call alerts at once.
			RoomManager.Instance.GotoFreeRoom(null);
			Assert.Equal("抱歉，现在未开启免费房间", Message("Alert"));
			RoomManager.Instance.FreeRoomServer = DataManager.Instance.listGameServer[3001].Find(s => s.wServerID == 2);
			RoomManager.Instance.GotoFreeRoom(null);
			Assert.True(game.RunUntil(() => xueliuManager.Instance != null && Game.Find("UI Root/GameUI/Player1") != null));
			Assert.Equal(2, game.Server.Find(1001).Room.Config.serverId);
			RoomManager.Instance.FreeRoomServer = null;
			// From the table, a missing free server alerts after some frames and leaves the table
			// manager in place.
			xueliuManager.Instance.IGotoFreeRoom();
			Assert.True(game.RunUntil(() => Game.Find("UI Root/Alert(Clone)") != null));
			Assert.Equal("抱歉,现在没有开启免费场!", Message("Alert"));
			Assert.NotNull(xueliuManager.Instance);
			RoomManager.Instance.FreeRoomServer = DataManager.Instance.listGameServer[3001].Find(s => s.wServerID == 1);
			xueliuManager.Instance.IGotoFreeRoom();
			Assert.True(game.RunUntil(() => game.Server.Find(1001).Room != null && game.Server.Find(1001).Room.Config.serverId == 1 && xueliuManager.Instance != null && Game.Find("UI Root/GameUI/Player1") != null));
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	/// <summary>The message of the open alert or message box.</summary>
	static string Message(string panel)
	{
		// Unity names instantiated prefabs with a "(Clone)" suffix; Text also asserts that the
		// panel is active.
		return Game.Text(panel + "(Clone)/Message");
	}

	static ushort ClosedPort()
	{
		// Port 0 lets the system pick a free port. Stopping the listener releases it, so later
		// connects are refused. The cast matches the ushort port field of the server entries.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		ushort port = (ushort)((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	static void OpenTailor(Game game)
	{
		Game.Click("UI Root/Rooms/Tailor");
		// Table4 is the last row, so its presence means the list has filled.
		Assert.True(game.RunUntil(() => Game.Find("Grid/Table4") != null));
		game.Run(0.2);
	}

	/// <summary>A tailor row as number, people, kind and lock sprite.</summary>
	static string Row(string name)
	{
		Transform row = Game.Find("Grid/" + name).transform;
		// The LockLogo sprite name is empty on unlocked rows.
		return row.FindChild("TableID").GetComponent<UILabel>().text + " " + row.FindChild("People").GetComponent<UILabel>().text + " "
			+ row.FindChild("Type").GetComponent<UILabel>().text + " " + row.FindChild("LockLogo").GetComponent<UISprite>().spriteName;
	}
}
