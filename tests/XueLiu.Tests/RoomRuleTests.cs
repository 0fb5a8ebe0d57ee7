/*
 * Calls RoomManager, EventDispatcher and SocketManage directly inside a Game that has reached the
 * lobby. The tests edit client state such as the server list, serverType and user statuses, then
 * check the decisions the lobby makes from it. Only some of them go through clicks. Each test has
 * its own Game, so these edits are gone at disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>The room rules the lobby jobs rest on: server filters, entry coins, statuses, seats, socket events.</summary>
public class RoomRuleTests
{
	[Fact]
	public void GetServersFiltersByRoomLevelAndServerType()
	{
		using (Game game = new Game()) {
			List<tagGameServer> list = DataManager.Instance.listGameServer[3001];
			// The added entries pin the mapping. Server 6 (type 2, level 2) appears only under
			// Free and server 7 (type 2, level 3) only under Chat. Server 8 (type 4, level 1)
			// joins Match after 4, in list order.
			list.Add(Server(6, 2, 2));
			list.Add(Server(7, 2, 3));
			list.Add(Server(8, 4, 1));
			Func<GameServerType, string> ids = t => string.Join(",", RoomManager.Instance.GetServers(t, 3001).Select(s => s.wServerID));
			Assert.Equal("1,2", ids(GameServerType.Gold));
			Assert.Equal("4,8", ids(GameServerType.Match));
			Assert.Equal("5", ids(GameServerType.MatchT));
			Assert.Equal("3", ids(GameServerType.Tailor));
			Assert.Equal("6", ids(GameServerType.Free));
			Assert.Equal("7", ids(GameServerType.Chat));
			// Kind 501 has no servers, so the result is empty.
			Assert.Empty(RoomManager.Instance.GetServers(GameServerType.Gold, 501));
		}
	}

	[Fact]
	public void CheckEnterCoinPassesOrOffersSafeBoxSubsidyOrBankruptcy()
	{
		// Account 1001: 50000 coins, 20000 in the bank.
		using (Game game = new Game()) {
			RoomManager rooms = RoomManager.Instance;
			Assert.True(rooms.CheckEnterCoin(1000));
			// A passing check also stores the limit in Global.EnterLimitScore.
			Assert.Equal(1000, Global.EnterLimitScore);
			Assert.Null(Game.Find("MessageBox(Clone)"));
			// 70000 is within 50000 cash plus 20000 banked, so the safe box is offered at once.
			Assert.False(rooms.CheckEnterCoin(70000));
			Assert.Equal("您的金币少于70000,无法进入房间,是否去保险箱取钱", Game.Text("MessageBox(Clone)/Message"));
			Game.Click("MessageBox(Clone)/OK");
			Assert.NotNull(Game.Find("SafeBox(Clone)"));
			game.Run(0.1);
			// 80000 exceeds cash plus bank, so the subsidy is offered, but only after frames run.
			Assert.False(rooms.CheckEnterCoin(80000));
			Assert.True(game.RunUntil(() => Game.Find("MessageBox(Clone)") != null));
			Assert.Equal("您的金币少于80000无法进入房间,是否领取低保？", Game.Text("MessageBox(Clone)/Message"));
			// Claimed elsewhere meanwhile: the login server refuses with its text.
			lock (game.Server.Sync) {
				// Marks today's subsidy as taken on the server, under its lock, so the claim that
				// follows is refused.
				game.Server.Find(1001).SubsidyDay = DateTime.Today;
			}
			Game.Click("MessageBox(Clone)/OK");
			game.Run(0.1);
			Assert.True(game.RunUntil(() => Game.Find("Alert(Clone)") != null));
			Assert.Equal("今天的低保已经领过了，请明天再来", Game.Text("Alert(Clone)/Message"));
			// With the subsidy spent, the same check opens the bankruptcy panel instead of a
			// message box.
			Assert.False(rooms.CheckEnterCoin(80000));
			Assert.True(game.RunUntil(() => Game.Find("BankRuptcy(Clone)") != null));
			Assert.Equal("低保：2000金币", Game.Text("BankRuptcy(Clone)/Gold"));
			Assert.Null(Game.Find("MessageBox(Clone)"));
		}
	}

	[Fact]
	public void UserStatusLoadsTheSceneOfTheServerType()
	{
		using (Game game = new Game()) {
			GamePlayer me = new GamePlayer();
			me.dwUserID = 1001;
			// Registers a player 1001 so that the status events below count as the client's own.
			EventDispatcher.EventUserCome(me);
			Global.currentGameType = GameType.XueLiu;
			// Each tuple is (serverType, status, expected scene), where null means no scene is
			// chosen.
			foreach (var c in new[] { (2, 2, "xueliu"), (2, 3, null), (4, 3, null), (4, 2, "xueliuMatch"),
				(16, 2, "xueliuMatch"), (16, 3, "xueliuMatch"), (16, 5, "xueliuMatch"), (16, 1, null) }) {
				// Cleared every round so that a name left from an earlier case cannot pass.
				Global.loadSceneName = null;
				RoomManager.Instance.serverType = c.Item1;
				CMD_GR_UserStatus status = new CMD_GR_UserStatus();
				status.dwUserID = 1001;
				status.wTableID = 3;
				status.wChairID = 2;
				status.cbUserStatus = (byte)c.Item2;
				EventDispatcher.EventRoomUserStatus(status);
				Assert.True(c.Item3 == Global.loadSceneName, "type " + c.Item1 + " status " + c.Item2 + ": " + Global.loadSceneName);
			}
			// The last case sets type 16, which XueLiuServerType keeps; table and chair come from
			// the statuses.
			Assert.Equal(16, XueLiuGlobal.XueLiuServerType);
			Assert.Equal(3, DataManager.Instance.GameData.meTableID);
			Assert.Equal(2, DataManager.Instance.GameData.meChairID);
		}
	}

	[Fact]
	public void OpenTailorTableSitsWithoutPasswordAtThatTableAndChair()
	{
		using (Game game = new Game()) {
			Game.Click("UI Root/Rooms/Tailor");
			Assert.True(game.RunUntil(() => Game.Find("Grid/Table3") != null));
			game.Run(0.2);
			Game.Click("Grid/Table3");
			Assert.True(game.RunUntil(() => xueliuManager.Instance != null && Game.Find("UI Root/GameUI/Player1") != null));
			// The Table3 row is table 2; it is unlocked, so no password prompt appears.
			Assert.Equal(2, DataManager.Instance.GameData.meTableID);
			Assert.Equal(1, DataManager.Instance.GameData.meChairID);
			Assert.Null(Game.Find("InputPassword(Clone)"));
		}
	}

	[Fact]
	public void QueuedStatusesReachTheTableOnceItExists()
	{
		// Bots that never get ready keep the round from starting.
		using (Game game = new Game(c => c.botSeconds = 1000)) {
			bool early = false;
			// True only if a ready status (3) arrives before the table manager exists.
			EventDispatcher.addUserStatusEventHandler(s => early |= s.cbUserStatus == 3 && xueliuManager.Instance == null);
			Game.Click("UI Root/Rooms/XueLiu");
			Assert.True(game.RunUntil(() => Global.loadSceneName == "xueliu"));
			// My ready status comes while the table scene is still loading.
			User me = game.Server.Find(1001);
			lock (game.Server.Sync) {
				me.Room.SetStatus(me, GameConstants.US_READY);
			}
			// The sleep is in real time and lets the server's status message arrive before the
			// next frame.
			System.Threading.Thread.Sleep(100);
			game.Run(0.1);
			Assert.True(early);
			Assert.True(game.RunUntil(() => Game.Find("ChatP0/ReadyPrefabs(Clone)") != null, 3), "my ready tip did not show");
			// Already ready, so the start button stays hidden.
			Assert.Null(Game.Find("UI Root/GameUI/btn_Start"));
		}
	}

	[Fact]
	public void SocketReportsItsCloseDropAndRefusal()
	{
		using (Game game = new Game()) {
			List<SocketEvent> events = new List<SocketEvent>();
			EventDispatcher.addNetErrorEventHandler(events.Add);
			SocketManage socket = SocketManage.Instance;
			// Closing locally raises one close event and sets closeScoket to 1; a second close
			// raises nothing.
			socket.CloseSoket();
			Assert.Equal(new[] { SocketEvent.ErrorConnectClose }, events);
			Assert.Equal(1, Global.closeScoket);
			Assert.False(socket.GetConnected());
			socket.CloseSoket();
			Assert.Single(events);
			TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
			peer.Start();
			ushort port = (ushort)((IPEndPoint)peer.LocalEndpoint).Port;
			// The connect event arrives without any frames running, and closeScoket returns to 0.
			socket.Connect("127.0.0.1", port);
			Assert.Equal(SocketEvent.ConnectSuccess, events[1]);
			Assert.Equal(0, Global.closeScoket);
			// The peer drops the line. The close event comes during frames, and closeScoket stays
			// 0, unlike a local close.
			peer.AcceptTcpClient().Close();
			Assert.True(game.RunUntil(() => events.Count == 3, 3));
			Assert.Equal(SocketEvent.ErrorConnectClose, events[2]);
			Assert.False(socket.GetConnected());
			Assert.Equal(0, Global.closeScoket);
			peer.Stop();
			// The listener has stopped, so the same port now refuses and ConnectFailed is raised
			// at once.
			socket.Connect("127.0.0.1", port);
			Assert.Equal(SocketEvent.ConnectFailed, events[3]);
		}
	}

	/// <summary>
	/// Builds a kind-3001 server entry with the given ID, type and room level, and an empty name.
	/// </summary>
	static tagGameServer Server(int id, int type, int level)
	{
		tagGameServer s = new tagGameServer();
		s.wKindID = 3001;
		s.wServerID = (ushort)id;
		s.wServerType = (ushort)type;
		s.cbRoomLev = (byte)level;
		s.szServerName = new byte[0];
		return s;
	}
}
