/*
 * Drives the whole client against an in-process server through Game. Each test builds a Game on a
 * fixed seed with Tab.New, enters a table, clicks scene paths, and advances simulated time with
 * Run or RunUntil until a condition holds. It then checks scene objects, label texts, manager
 * state and the server's own records. Because the seed fixes the deal, dice and bots, the expected
 * counts, sprites and buttons below hold only for the seeds written next to them. Tab holds the
 * shared steps and views, and most tests end by expecting EngineHost.Errors to still be 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The table as users play it (JOBS.md T1-T14, T17-T20) and the table's mends (DESIGN.md §8).</summary>
public class TableTests
{
	/// <summary>
	/// Every seat, button and panel path below is relative to this prefix, so Tab.Go("Player1")
	/// finds "UI Root/GameUI/Player1".
	/// </summary>
	const string UI = Tab.UI;

	[Fact]
	public void T1_SeatsWindsAndAReadyClockThatLeavesTheTable()
	{
		// Uses the default bot timing, so the bots get ready by themselves while my own ready
		// clock runs down from 20.
		using (Game g = Tab.New(35)) {
			g.EnterTable();
			Assert.Equal("20", Game.Text(UI + "startClock/Label"));
			// Tab.Until fails the test with the given text if RunUntil gives up before the
			// condition holds; seats 1-3 show their ready tips under ChatP1-ChatP3.
			Tab.Until(g, () => Enumerable.Range(1, 3).All(i => Tab.Go("ChatP" + i + "/ReadyPrefabs(Clone)") != null), "the bots' ready tips");
			string[] names = { "王语嫣", "赵灵儿", "张三丰" }, faces = { "MT03", "WT04", "MT01" };
			for (int i = 1; i <= 3; i++) {
				Assert.Equal(names[i - 1], Game.Text(UI + "Player" + i + "/UserID"));
				Assert.Equal("100000", Game.Text(UI + "Player" + i + "/Coin/Coin"));
				Assert.Equal("Sprites/Texture/" + faces[i - 1], Tab.Go("Player" + i + "/HeadImage").GetComponent<UITexture>().mainTexture.name);
				// Only seats 2 and 3 carry the VIP mark for this seed; seat 1 must have none.
				Assert.Equal(i > 1, Tab.Go("Player" + i + "/VIP") != null);
			}
			// Reads Sit0 to Sit3 in order and joins them, so the four winds must appear in seat
			// order.
			Assert.Equal("东南西北", string.Concat(Enumerable.Range(0, 4).Select(i => Game.Text(UI + "ClockManage/Sit" + i))));
			// After 17 of the clock's 20 seconds the table must still be up; the lobby check that
			// follows needs the rest of the clock to run out.
			g.Run(17);
			Assert.NotNull(xueliuManager.Instance);
			Tab.Until(g, () => Game.Find("UI Root/Rooms/XueLiu") != null, "the ready timeout leaves for the lobby");
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void T2_ReadyShowsMyTipAndStopsMyClock()
	{
		// botSeconds 25 keeps the bots unready long enough to see my own tip and the removed clock
		// before the round starts.
		using (Game g = Tab.New(35, c => c.botSeconds = 25)) {
			g.EnterTable();
			Game.Click(UI + "btn_Start");
			Tab.Until(g, () => Tab.Go("ChatP0/ReadyPrefabs(Clone)") != null, "my ready tip");
			// After ready, the scene no longer contains the start button or the ready clock, so Go
			// returns null for both.
			Assert.Null(Tab.Go("btn_Start"));
			Assert.Null(Tab.Go("startClock"));
			Tab.Until(g, () => Tab.M.mGameStatus == GameConstants.GS_MJ_PAIDUN, "the round, once the bots are ready");
		}
	}

	[Fact]
	public void T3_DiceStopOnThePointAndTheDealTakesTheWall()
	{
		// Seed 35: banker chair 0, point 1: the deal starts at slot 2 of wall chairMap[0, 1] = 2 and runs on into walls 3 and 0.
		using (Game g = Tab.New(35)) {
			g.EnterTable();
			// An untouched table holds 28+26+28+26 = 108 tiles.
			Assert.Equal(new[] { 28, 26, 28, 26 }, Tab.Walls());
			Game.Click(UI + "btn_Start");
			Tab.Until(g, () => Tab.Go("ClockManage/DiceAnima(Clone)") != null, "the dice");
			// The first die's sprite must settle on the face of the seed's point, 1.
			Tab.Until(g, () => Tab.Go("ClockManage/DiceAnima(Clone)/Saizi1").GetComponent<UISprite>().spriteName == "dice_1", "the dice stop on 1");
			Tab.Until(g, () => Tab.M.mGameStatus == GameConstants.GS_MJ_HUANSANZHANG, "the deal");
			// 53 tiles dealt: wall 2 gives 26 of its 28 (the 2 before the point stay), wall 3
			// gives all 26, and wall 0 gives 1, so 26+26+1 = 53.
			Assert.Equal(new[] { 27, 26, 2, 0 }, Tab.Walls());
		}
	}

	/// <summary>
	/// Fault in the first commit (reported, not mended): QueDingPaiDun places the wall from w_BankUser, which no
	/// message has set in round 1 (setBankerInfo is empty), so any banker gets chair 0's wall. Seed 4: banker
	/// chair 3, point 1: the deal must start in wall chairMap[3, 1] = 1, as the dice-phase reconnect builds it.
	/// </summary>
	[Fact]
	public void LiveDealStartsAtThisRoundsBankersWall()
	{
		// Seed 4 deals 24 from wall 1 (leaving 2), all 28 from wall 2 and 1 from wall 3: 24+28+1 =
		// 53.
		using (Game g = Tab.New(4)) {
			g.EnterTable();
			Game.Click(UI + "btn_Start");
			Tab.Until(g, () => Tab.M.mGameStatus == GameConstants.GS_MJ_HUANSANZHANG, "the deal");
			// The remaining counts are what the dice-phase reconnect draws for this banker and
			// point.
			Assert.Equal(new[] { 28, 2, 0, 25 }, Tab.Walls());
		}
	}

	[Fact]
	public void T4_DealInStepsThenChooseThreeOfOneSuitAndExchange()
	{
		using (Game g = Tab.New(35)) {
			g.EnterTable();
			Game.Click(UI + "btn_Start");
			List<int> steps = new List<int>();
			// Records each new hand size while the deal runs, so the steps come out as 4, 8, 12
			// and then the single 13th tile.
			Tab.Until(g, () => { int n = Tab.Hand().Count; if (n > 0 && !steps.Contains(n)) steps.Add(n); return n == 13; }, "the dealt hand");
			Assert.Equal(new[] { 4, 8, 12, 13 }, steps);
			g.Run(0.1);
			Assert.Equal("选择你要换的三张牌", Game.Text(UI + "ChatP0/HuTip(Clone)/Label"));
			foreach (string seat in new[] { "Left", "Top", "Right" })
				Assert.NotNull(Tab.Go("HuanSanZhang/" + seat + "ReplaceCards(Clone)"));
			// Value >> 4 gives the suit: 1-9 give 0, 17-25 give 1, 33-41 give 2; the groups are
			// sorted largest first, so suits[0] has at least three tiles.
			IGrouping<int, GameObject>[] suits = Tab.Hand().GroupBy(t => Tab.Value(t) >> 4).OrderByDescending(s => s.Count()).ToArray();
			// A tile from another suit, tapped first so that the later taps on suits[0] start the
			// choice again and drop it.
			GameObject other = suits[1].First();
			Tab.Tap(other);
			foreach (GameObject t in suits[0].Take(3)) Tab.Tap(t);
			// The dropped tile returns to y 0, while the three chosen tiles stay raised.
			Assert.Equal(0f, other.transform.localPosition.y);
			Assert.Equal(suits[0].Take(3).Select(Tab.Value), Tab.G.HuanSanZhangList);
			// Re-choosing empties the pick list and hides the confirm button.
			Game.Click(UI + "btn_ReChooseSan");
			Assert.Empty(Tab.G.HuanSanZhangList);
			Assert.Null(Tab.Go("btn_Cansel"));
			g.Run(0.1);
			// The three are taken again from the hand after a frame, and only from the same suit
			// as before.
			List<GameObject> three = Tab.Hand().Where(t => Tab.Value(t) >> 4 == suits[0].Key).Take(3).ToList();
			three.ForEach(Tab.Tap);
			Game.Click(UI + "btn_Cansel");
			// Confirming takes the three out of the 13-tile hand, leaving 10, and shows them in
			// bottom_card0 to bottom_card2 with their tile sprites.
			Assert.Equal(10, Tab.Hand().Count);
			for (int i = 0; i < 3; i++)
				Assert.Equal(xueliuLogic.AllNewSpriteName[Tab.Value(three[i])], Tab.Go("BottomCardPoint/bottom_card" + i).GetComponent<UISprite>().spriteName);
			Tab.Until(g, () => Tab.M.mGameStatus == GameConstants.GS_MJ_HUANJIA, "the direction dice");
			Assert.NotNull(Tab.Go("HuanSanZhang/CurrentReplaceCards(Clone)"));
			Assert.NotNull(Tab.Go("ClockManage/DiceAnima(Clone)"));
			// For seed 35 the direction dice show exchangedir3.
			Assert.Equal("exchangedir3", Tab.Go("HuanSanZhang").GetComponent<UISprite>().spriteName);
			Tab.Until(g, () => Tab.M.mGameStatus == GameConstants.GS_MJ_PLAY, "the game start");
			// Reads the server table's private hands list; entry 1 holds the human's tiles, so
			// after the exchange the client's sorted hand must equal the server's.
			List<byte> mine = Tab.Field<List<byte>[]>(Tab.Table(g), "hands")[1];
			Assert.Equal(mine.Select(b => (int)b).OrderBy(v => v), Tab.G.CardIndexArray.OrderBy(v => v));
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void T5_BankerTingMarksTheClockAndClickDiscards()
	{
		// Seed 9658: I am the banker with a complete hand, so every tile is a ting tile.
		using (Game g = Tab.New(9658)) {
			// Seed 9658 makes me banker with a complete hand, so the operation bar opens at once.
			Tab.Play(g);
			Assert.NotNull(Tab.Go("Player0/Banker"));
			// btn_QI is pressed to leave the offer and go on to choosing a discard.
			Tab.Press(g, "UI Root/OperateNotifyCards(Clone)/btn_QI");
			GameObject tile = Tab.Hand().First(t => t.transform.FindChild("TingLogo").gameObject.activeSelf);
			Tab.Tap(tile);
			// One tap only raises the tile to y 50 and opens the ting list, whose count label
			// starts with "x"; it does not discard.
			Assert.Equal(50f, tile.transform.localPosition.y);
			Assert.StartsWith("x", Game.Text("UI Root/TingListPanel(Clone)/BG/TingCardPrefabs(Clone)/TingCardCount"));
			// The discard clock is 20 s: after 19 s nothing has gone out, and it discards by
			// itself shortly after.
			g.Run(19);
			Assert.Equal(0, Tab.G.MyOutCardPoint.transform.childCount);
			Tab.Until(g, () => Tab.G.MyOutCardPoint.transform.childCount == 1, "the 20 s clock discards");
			Tab.Until(g, () => Tab.G.MySendCardPoint.transform.childCount == 1, "the others play, then I draw");
			// Each of the other three seats has discarded once before my next draw.
			Assert.Equal(new[] { 1, 1, 1 }, new[] { Tab.G.LeftOutCardPoint, Tab.G.TopOutCardPoint, Tab.G.RightOutCardPoint }.Select(p => p.transform.childCount));
			Assert.NotNull(Tab.Go("ChatP1/LeftShowCard(Clone)"));
			Assert.NotNull(Tab.Go("OutCardTip"));
			// The drawn tile sits apart from the hand under MySendCardPoint; a second tap on a
			// raised tile discards it.
			GameObject drawn = Tab.Kids(Tab.G.MySendCardPoint)[0];
			Tab.Tap(drawn);
			Tab.Tap(drawn);
			Tab.Until(g, () => Tab.G.MyOutCardPoint.transform.childCount == 2, "the tile clicked twice is discarded");
			Assert.NotNull(Tab.Go("ChatP0/MyShowCard(Clone)"));
			// The ting button opens TingCardPanel, which lists my waits as its children.
			Game.Click(UI + "btn_TingCard");
			Assert.NotEmpty(Tab.Kids(Tab.Go("TingCardPanel")));
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void T6_PengAClaimedDiscardAndAConcealedGang()
	{
		// Seed 35: the banker (right seat) opens with a 4, which I hold twice.
		using (Game g = Tab.New(35)) {
			Tab.Play(g);
			// Operate.Instance is set only while an operation bar is open.
			Tab.Until(g, () => Operate.Instance != null, "the peng offer");
			Assert.Equal(new[] { true, false, false, true }, new[] { "Peng", "Gang", "HU", "QI" }.Select(b => Game.Find("UI Root/OperateNotifyCards(Clone)/btn_" + b) != null));
			Tab.Press(g, "UI Root/OperateNotifyCards(Clone)/btn_Peng");
			Tab.Until(g, () => Tab.G.MyOperateCardPoint.transform.childCount == 1, "my peng");
			Assert.Equal("MyPengCards(Clone)", Tab.Kids(Tab.G.MyOperateCardPoint)[0].name);
			// The claimed tile leaves the right seat's discard area, and 13 - 2 = 11 tiles stay in
			// my hand.
			Assert.Equal(0, Tab.G.RightOutCardPoint.transform.childCount);
			Assert.Equal(11, Tab.Hand().Count);
			GameObject t = Tab.Hand()[0];
			Tab.Tap(t);
			Tab.Tap(t);
			Tab.Until(g, () => Tab.G.MyOutCardPoint.transform.childCount == 1, "my discard after the peng");
			Assert.NotNull(Game.Find("UI Root/HuaZhuAnim(Clone)"));
		}
		// Seed 185: I am the banker and hold four of a tile.
		using (Game g = Tab.New(185)) {
			Tab.Play(g);
			// Seed 185 opens the banker's turn with a gang offer; the concealed gang takes 4 of
			// 14, so 10 stay in the hand and a replacement tile is drawn.
			Tab.Press(g, "UI Root/OperateNotifyCards(Clone)/btn_Gang");
			Tab.Until(g, () => Tab.G.MySendCardPoint.transform.childCount == 1, "the replacement draw");
			Assert.Equal("MyAnGangCards(Clone)", Tab.Kids(Tab.G.MyOperateCardPoint)[0].name);
			Assert.Equal(10, Tab.Hand().Count);
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void T7_MySelfDrawnWinThenMyDrawsPlayThemselves()
	{
		using (Game g = Tab.New(9658)) {
			Tab.Play(g);
			// Winning on my own tile puts it in MyHuCardPoint with its zimotip, masks the hand,
			// and shows a gain at my seat and a loss at each other seat.
			Tab.Press(g, "UI Root/OperateNotifyCards(Clone)/btn_HU");
			Tab.Until(g, () => Tab.G.MyHuCardPoint.transform.childCount == 1, "my hu tile");
			Assert.True(Tab.G.MyHuCardPoint.transform.GetChild(0).FindChild("zimotip").gameObject.activeSelf);
			Assert.NotNull(Tab.Go("HuMask(Clone)"));
			Assert.NotNull(Game.Find("UI Root/pinghuAnim(Clone)"));
			Assert.StartsWith("+", Game.Text(UI + "ChatP0/MyMoneyNumberAnim(Clone)/Money"));
			for (int i = 1; i < 4; i++)
				Assert.StartsWith("-", Game.Text(UI + "ChatP" + i + "/MyMoneyNumberAnim(Clone)/Money"));
			// After the win, my later draws are discarded without any click.
			Tab.Until(g, () => Tab.G.MyOutCardPoint.transform.childCount == 1, "my next draw goes out by itself");
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void T8_GameEndShowsHandsCoinsAndTheResultPanel()
	{
		using (Game g = Tab.New(35)) {
			Tab.Play(g);
			// Trustee play takes my turns, so the round runs to the end with no further clicks.
			Game.Click(UI + "btn_bTruest");
			Tab.Until(g, () => Game.Find("UI Root/GameEnd(Clone)") != null, "the game end");
			User me = g.Server.Find(1001);
			// For example, a final 51200 gives won = 1200 and the label "+1200", while 48800 gives
			// "-1200", whose sign comes from the number itself.
			long won = me.P.lScore - 50000;
			Assert.Equal(me.P.lScore.ToString(), Game.Text(UI + "Player0/Coin/Coin"));
			Assert.Equal((won >= 0 ? "+" : "") + won, Game.Text("UI Root/GameEnd(Clone)/User3/Score"));
			// In the result panel User3 is my own row and User0 is the left seat.
			Assert.Equal("川妹子", Game.Text("UI Root/GameEnd(Clone)/User3/Name"));
			Assert.Equal("王语嫣", Game.Text("UI Root/GameEnd(Clone)/User0/Name"));
			Assert.Equal("本局服务费：" + me.Room.Config.tax, Game.Text("UI Root/GameEnd(Clone)/lTax"));
			Assert.StartsWith("胡分：", Game.Text("UI Root/GameEnd(Clone)/winScore"));
			Assert.StartsWith("放炮: ", Game.Text("UI Root/GameEnd(Clone)/loseScore"));
			Assert.Contains(Tab.Kids(Tab.M.LeftHandCardPoint), t => t.name == "LeftOutCard(Clone)");
			// After the end the walls are rebuilt to 108, and the ready clock starts again at 15
			// instead of 20.
			Assert.Equal(108, Tab.Walls().Sum());
			Assert.Equal("15", Game.Text(UI + "startClock/Label"));
			Assert.NotNull(Game.Find("UI Root/GameEnd(Clone)/btn_ExchangeTable"));
			Assert.NotNull(Game.Find("UI Root/GameEnd(Clone)/btn_Exit"));
			Tab.Press(g, "UI Root/GameEnd(Clone)/btn_ReStart");
			// Once the bots are ready too, a new round may start at once, so Playing is accepted
			// as well as ready.
			Tab.Until(g, () => me.P.cbUserStatus == GameConstants.US_READY || me.P.cbUserStatus == User.Playing, "ready again");
			Assert.Null(Game.Find("UI Root/GameEnd(Clone)"));
		}
	}

	[Fact]
	public void T9_TrusteePlaysAtOnceUntilCancelled()
	{
		using (Game g = Tab.New(35)) {
			Tab.Play(g);
			Game.Click(UI + "btn_bTruest");
			g.Run(0.1);
			Assert.True(Tab.M.isTrustee);
			// t grows by 0.1 on each check of the condition, so t < 15 means the discard came
			// within 150 checks.
			double t = 0;
			Tab.Until(g, () => { t += 0.1; return Tab.G.MyOutCardPoint.transform.childCount == 1; }, "a trustee discard");
			Assert.True(t < 15, "the discard did not wait for the 20 s clock");
			// The trustee overlay's RemoveTrueest button ends trustee play.
			Tab.Press(g, "UI Root/Android(Clone)/RemoveTrueest");
			g.Run(0.2);
			Assert.False(Tab.M.isTrustee);
		}
	}

	[Fact]
	public void T10_ChangeTableOnlyAtAFreeGoldTable()
	{
		using (Game g = Tab.New(35)) {
			g.EnterTable();
			xueliuManager first = Tab.M;
			// At a free gold table the on-table change button stands me up and seats me at another
			// table under a new manager instance.
			Tab.Press(g, UI + "btn_ExchangeTableOnTable");
			Tab.Until(g, () => Tab.M != first && DataManager.Instance.GameData.meTableID == 1 && Tab.Go("Player1") != null, "stood up and seated at table 1");
			xueliuManager second = Tab.M;
			Tab.Press(g, UI + "btn_ExchangeTableOnTable");
			Tab.Until(g, () => Tab.M != second && Tab.Go("Player1") != null, "a second change");
			Game.Click(UI + "btn_Start");
			Tab.Until(g, () => Tab.M.mGameStatus != GameConstants.GAME_SCENE_FREE, "the round");
			// Once a round has started, the title bar's change button only shows an alert.
			Tab.Press(g, UI + "Title/btn_ExchangeTable");
			Assert.Equal("游戏中无法换桌", Game.Text("UI Root/Alert(Clone)/Message"));
		}
		using (Game g = Tab.New(35)) {
			// A tailor table has no on-table change button, and its title button gives a different
			// alert.
			Game.Click("UI Root/Rooms/Tailor");
			Tab.Until(g, () => Game.Find("UI Root/TailorGroup/Grid/Table1") != null, "the tailor tables");
			Tab.Press(g, "UI Root/TailorGroup/Grid/Table1");
			Tab.Until(g, () => xueliuManager.Instance != null && Tab.Go("Player1") != null, "the tailor table");
			Assert.Null(Tab.Go("btn_ExchangeTableOnTable"));
			Tab.Press(g, UI + "Title/btn_ExchangeTable");
			Assert.Equal("私人场无法换桌", Game.Text("UI Root/Alert(Clone)/Message"));
		}
	}

	[Fact]
	public void T11_ExitWarnsThenLeavesForTheLobby()
	{
		using (Game g = Tab.New(35)) {
			g.EnterTable();
			// The exit warning is a plain question before the round and a penalty warning during
			// it.
			Game.Click(UI + "Title/btn_Exit");
			Assert.Equal("确定要退出房间吗", Game.Text("UI Root/MessageBox(Clone)/Message"));
			Game.Click("UI Root/MessageBox(Clone)/Cancel");
			Game.Click(UI + "btn_Start");
			Tab.Until(g, () => Tab.M.mGameStatus != GameConstants.GAME_SCENE_FREE, "the round");
			Game.Click(UI + "Title/btn_Exit");
			Assert.Equal("您正在游戏中，退出会受到惩罚，确定要退出吗", Game.Text("UI Root/MessageBox(Clone)/Message"));
			Game.Click("UI Root/MessageBox(Clone)/OK");
			Tab.Until(g, () => Game.Find("UI Root/Rooms/XueLiu") != null, "the lobby");
			// Leaving during the round also frees my seat on the server.
			Assert.False(g.Server.Find(1001).Seated);
		}
	}

	[Fact]
	public void T12_ChatBubblesAndSoundsAtTheSendersSeat()
	{
		// The bots' ready tips would replace a bubble in their seat: they stay unready here.
		using (Game g = Tab.New(35, c => c.botSeconds = 1000)) {
			g.EnterTable();
			Tab.Press(g, UI + "btn_Chat");
			// Tab.Log captures what the game writes while the chat is sent, so the sound line can
			// be checked.
			string log = Tab.Log(() => {
				Tab.Press(g, "UI Root/ChatPanel(Clone)/3");
				Tab.Until(g, () => Tab.Go("ChatP0/UserChat(Clone)") != null, "my bubble");
			});
			// Chat entry 3 shows its esaychat text in my bubble and plays Chat/f3.
			Assert.Equal(GameChatPanelManager.esaychat[3], Game.Text(UI + "ChatP0/UserChat(Clone)/Label"));
			Assert.Contains("[sound] Chat/f3", log);
			// A chat whose sender is sGamePlayer and whose text is "[5]" shows at the left seat
			// (ChatP1) as esaychat[5] and plays Chat/m5.
			CMD_GR_UserChat chat = new CMD_GR_UserChat { dwSendUserID = Tab.M.sGamePlayer.dwUserID, szChatMessage = CmdStruct.GetBytes("[5]") };
			log = Tab.Log(() => {
				// Server state is touched only while holding Server.Sync, as everywhere else in
				// these tests.
				lock (g.Server.Sync) g.Server.Find(1001).Send(CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_USER_CHAT, chat.ToArray());
				Tab.Until(g, () => Tab.Go("ChatP1/LeftUserChat(Clone)") != null, "the left seat's bubble");
			});
			Assert.Equal(GameChatPanelManager.esaychat[5], Game.Text(UI + "ChatP1/LeftUserChat(Clone)/Label"));
			Assert.Contains("[sound] Chat/m5", log);
		}
	}

	[Fact]
	public void T13_GiftFliesFromMySeatAndBugleShows()
	{
		using (Game g = Tab.New(35)) {
			g.EnterTable();
			// The server command sends gift 1001 from me to the player in the x seat; the rose
			// shows at my seat and Global.RoseCount becomes -1.
			g.Server.Command("gift 1001 " + Tab.M.xGamePlayer.dwUserID + " 1001");
			Tab.Until(g, () => Tab.Go("Player0/PropItem(Clone)") != null, "the rose leaves my seat");
			Assert.Equal("prop_rose", Tab.Go("Player0/PropItem(Clone)").GetComponent<UISprite>().spriteName);
			Assert.Equal(-1, Global.RoseCount);
			Tab.Until(g, () => Tab.Go("Player0/PropItem(Clone)") == null, "the rose lands");
			// A gift to a user not seated here flies nothing and breaks nothing.
			CMD_GF_GiftNotify away = new CMD_GF_GiftNotify { bSuccess = 1, dwSendUserID = Tab.M.xGamePlayer.dwUserID, dwRcvUserID = 1002, wGiftID = 1001 };
			lock (g.Server.Sync) g.Server.Find(1001).Send(CmdStruct.MDM_GF_FRAME, CmdStruct.SUB_GF_GIFT_NOTIFY, away.ToArray());
			g.Run(0.5);
			Assert.Equal(0, EngineHost.Errors);
			// A gift sent to user 1002 fails and brings up the alert.
			g.Server.Command("gift 1001 1002 1002");
			Tab.Until(g, () => Game.Find("UI Root/Alert(Clone)") != null, "the failed gift");
			Assert.Equal("对不起道具赠送失败！", Game.Text("UI Root/Alert(Clone)/Message"));
			g.Server.Command("bugle 1001 大家好");
			Tab.Until(g, () => Game.Find("UI Root/SysMsg(Clone)") != null, "the bugle");
			Assert.Equal("大家好", Game.Text("UI Root/SysMsg(Clone)/Message"));
			Assert.Equal(-1, Global.LaBaCount);
		}
	}

	[Fact]
	public void T14_BankruptcyNoticeOpensThePanel()
	{
		using (Game g = Tab.New(35)) {
			g.EnterTable();
			// The bankrupt command for me opens the bankruptcy panel with its 2000-coin allowance.
			g.Server.Command("bankrupt 1001");
			Tab.Until(g, () => Game.Find("UI Root/BankRuptcy(Clone)") != null, "the bankruptcy panel");
			Assert.Equal("低保：2000金币", Game.Text("UI Root/BankRuptcy(Clone)/Gold"));
		}
	}

	[Fact]
	public void T17_CoinButtonTogglesMyDownloadedFace()
	{
		using (Game g = Tab.New(35)) {
			g.EnterTable();
			// Ready first, so the 20 s ready clock cannot leave the table while the face downloads.
			Game.Click(UI + "btn_Start");
			Game.Click(UI + "btn_Coin");
			Assert.NotNull(Tab.Go("Player0/VIP"));
			// The face counts as downloaded once HeadImage's texture is a Texture2D; the second
			// click removes HeadImage.
			Tab.Until(g, () => Tab.Go("Player0/HeadImage").GetComponent<UITexture>().mainTexture is Texture2D, "face 7, downloaded");
			Game.Click(UI + "btn_Coin");
			Assert.Null(Tab.Go("Player0/HeadImage"));
		}
	}

	[Fact]
	public void T18_VoicePanelSetsTheMarker()
	{
		using (Game g = Tab.New(35)) {
			g.EnterTable();
			// With voice on there is no ContralSprite marker; turning voice off adds it and stops
			// receiving.
			Assert.Null(Tab.Go("btn_Voice/ContralSprite"));
			Tab.Press(g, UI + "btn_Voice");
			Tab.Press(g, "UI Root/VoicePanel(Clone)/Off");
			Assert.NotNull(Tab.Go("btn_Voice/ContralSprite"));
			Assert.False(VoiceInstence.Instance.IsReceive);
			Tab.Press(g, UI + "btn_Voice");
			Tab.Press(g, "UI Root/VoicePanel(Clone)/On");
			Assert.Null(Tab.Go("btn_Voice/ContralSprite"));
			Assert.Null(Game.Find("UI Root/VoicePanel(Clone)"));
			// Saved off, the next table starts with the marker and receives nothing.
			Tab.Press(g, UI + "btn_Voice");
			Tab.Press(g, "UI Root/VoicePanel(Clone)/Off");
			Game.Click(UI + "Title/btn_Exit");
			Game.Click("UI Root/MessageBox(Clone)/OK");
			Tab.Until(g, () => Game.Find("UI Root/Rooms/XueLiu") != null, "the lobby");
			g.Run(0.2);
			// The off setting outlives the table: the next table starts with the marker and
			// IsReceive false.
			g.EnterTable();
			Assert.NotNull(Tab.Go("btn_Voice/ContralSprite"));
			Assert.False(VoiceInstence.Instance.IsReceive);
		}
	}

	[Fact]
	public void T19_TitleBarSlidesDownAndBackUp()
	{
		using (Game g = Tab.New(35)) {
			g.EnterTable();
			Transform title = Tab.Go("Title").transform;
			// One second lets the slide finish: down to y 30, then back above 250.
			Game.Click(UI + "Title/btn_Title");
			g.Run(1);
			Assert.Equal(30f, title.localPosition.y);
			Game.Click(UI + "Title/btn_Title");
			g.Run(1);
			Assert.True(title.localPosition.y > 250f);
		}
	}

	[Fact]
	public void T20_SettingsButtonWritesItsLogLine()
	{
		using (Game g = Tab.New(35)) {
			g.EnterTable();
			// The settings button only writes this log line.
			Assert.Contains("------------------设置----------------------", Tab.Log(() => Game.Click(UI + "Title/btn_Setting")));
		}
	}

	/// <summary>Mend: xueliuManager.Start adds EventOnUserScore (here without RoomManager's own handler).</summary>
	[Fact]
	public void TableHandlesMyScoreChangeItself()
	{
		using (Game g = Tab.New(35)) {
			g.EnterTable();
			// With RoomManager gone, only the table's own handler can apply the change: 50000 -
			// 1234 = 48766.
			UnityEngine.Object.Destroy(RoomManager.Instance);
			g.Run(0.1);
			g.Server.Command("score 1001 -1234");
			Tab.Until(g, () => DataManager.Instance.UserData.gameScore == 50000 - 1234, "my score from the table's handler");
		}
	}

	/// <summary>
	/// Mend: CardGroupManager.ClearData resets myfangpaoScore and Exchange3CardData, so round 2's panel shows
	/// only its own 放炮 and a trio picked by hand does not take round 1's auto-picked trio out of the hand.
	/// </summary>
	[Fact]
	public void SecondRoundForgetsTheFirstRoundsPaoAndTrio()
	{
		// botSeconds 0.5 makes the bots get ready quickly for round 2.
		using (Game g = Tab.New(35, c => c.botSeconds = 0.5)) {
			float pao = 0;
			// Adds chair 1's share of lHuScore for each HU event where a chair other than 1 wins
			// on its own tile; round 2's panel must show exactly round 2's sum.
			EventXueliuDisaptcher.AddOperateUserHUEvent(h => { if (h.wHuUser == h.wProvideUser && h.wHuUser != 1) pao += h.lHuScore[1]; });
			Tab.Play(g);
			Game.Click(UI + "btn_bTruest");
			Tab.Until(g, () => Game.Find("UI Root/GameEnd(Clone)") != null, "round 1 ends");
			Assert.NotEqual(0, pao);
			pao = 0;
			Tab.Press(g, "UI Root/GameEnd(Clone)/btn_ReStart");
			// Waits until the whole deal is in the hand, so the count taken next is the full dealt
			// hand.
			Tab.Until(g, () => Tab.M.mGameStatus == GameConstants.GS_MJ_HUANSANZHANG && Tab.Hand().Count == Tab.G.CardCount, "round 2's deal");
			g.Run(0.1);
			int dealt = Tab.Hand().Count;
			// Taps three tiles of the last suit group that has at least three.
			foreach (GameObject t in Tab.Hand().GroupBy(t => Tab.Value(t) >> 4).Last(s => s.Count() >= 3).Take(3))
				Tab.Tap(t);
			Game.Click(UI + "btn_Cansel");
			Tab.Until(g, () => Tab.M.mGameStatus == GameConstants.GS_MJ_HUANJIA, "the direction dice");
			// During the direction dice the three given away are out and the three received are
			// not in yet, so the hand is dealt - 3.
			Assert.Equal(dealt - 3, Tab.G.CardIndexArray.Length);
			Tab.Until(g, () => Tab.M.mGameStatus == GameConstants.GS_MJ_PLAY, "round 2's play");
			Game.Click(UI + "btn_bTruest");
			Tab.Until(g, () => Game.Find("UI Root/GameEnd(Clone)") != null, "round 2 ends");
			Assert.Equal("放炮: " + pao, Game.Text("UI Root/GameEnd(Clone)/loseScore"));
		}
	}

	/// <summary>
	/// Mend: Operate.PengEvent/HUEvent use else-if, so at the match table (whose manager is also the
	/// xueliuManager) a click sends the operation once. The match room's port is served through a counter.
	/// </summary>
	[Theory]
	[InlineData(35, "btn_Peng")]
	[InlineData(9658, "btn_HU")]
	public void MatchTableSendsAnOperationOnce(int seed, string button)
	{
		// port keeps the match room's configured port, while the room itself is moved to a free
		// port.
		int port = 0, sent = 0;
		using (Game g = Tab.New(seed, c => { RoomConfig r = c.rooms.First(x => x.type == 4); port = r.port; r.port = Tab.FreePort(); })) {
			Room room = g.Server.Rooms.First(r => r.Config.type == 4);
			// Binds the room's private OnPacket by name, so the listener below can count packets
			// and still pass each one on.
			Action<Conn, ushort, ushort, byte[]> packet = (Action<Conn, ushort, ushort, byte[]>)Delegate.CreateDelegate(typeof(Action<Conn, ushort, ushort, byte[]>), room, "OnPacket");
			// The client still connects to the configured port and reaches the room through this
			// counting listener.
			g.Server.Listen(port, (c, m, s, b) => {
				if (m == CmdStruct.MDM_GF_GAME && s == CmdStruct.SUB_C_OPERATE_CARD) sent++;
				packet(c, m, s, b);
			}, (Action<Conn>)Delegate.CreateDelegate(typeof(Action<Conn>), room, "OnClose"));
			Game.Click("UI Root/Rooms/Match");
			Tab.Press(g, "UI Root/MatchGroup/Match");
			Tab.Until(g, () => xueliuMatchManager.Instance != null && Tab.Go("Player1") != null, "the match table");
			Game.Click(UI + "btn_Start");
			Tab.Until(g, () => Game.Find("UI Root/OperateNotifyCards(Clone)/" + button) != null, "the offer");
			Tab.Press(g, "UI Root/OperateNotifyCards(Clone)/" + button);
			g.Run(1);
			// One press must send exactly one SUB_C_OPERATE_CARD.
			lock (g.Server.Sync) Assert.Equal(1, sent);
		}
	}
}

/// <summary>Steps and views of the table shared by the table and reconnect tests.</summary>
static class Tab
{
	public const string UI = "UI Root/GameUI/";
	public static xueliuManager M { get { return xueliuManager.Instance; } }
	public static CardGroupManager G { get { return CardGroupManager.Instance; } }

	/// <summary>A game on that seed in which the server leaves the three-tile choice to the client.</summary>
	public static Game New(int seed, Action<ServerConfig> more = null)
	{
		// chooseSeconds 1000 keeps the server from choosing the three tiles; more runs last, so it
		// can override seed or timing.
		return new Game(c => { c.seed = seed; c.chooseSeconds = 1000; if (more != null) more(c); });
	}

	public static void Until(Game g, Func<bool> cond, string what)
	{
		// The message names what never happened when RunUntil returns false.
		Assert.True(g.RunUntil(cond), what);
	}

	/// <summary>Enter the gold room, get ready and wait for the play phase.</summary>
	public static void Play(Game g)
	{
		g.EnterTable();
		Game.Click(UI + "btn_Start");
		// Play ends with the first turn pending: the banker's bar or the first discard.
		Until(g, () => M.mGameStatus == GameConstants.GS_MJ_PLAY, "play");
	}

	public static GameObject Go(string path)
	{
		return Game.Find(UI + path);
	}

	public static List<GameObject> Kids(GameObject p)
	{
		List<GameObject> l = new List<GameObject>();
		for (int i = 0; i < p.transform.childCount; i++) l.Add(p.transform.GetChild(i).gameObject);
		return l;
	}

	/// <summary>
	/// The tiles in my hand in scene order; a drawn tile under MySendCardPoint is not included.
	/// </summary>
	public static List<GameObject> Hand() { return Kids(G.MyHandCardPoint); }

	/// <summary>
	/// Index is the tile value: 1-9, 17-25, 33-41 for the three suits.
	/// </summary>
	public static int Value(GameObject tile) { return tile.GetComponent<CardManager>().Index; }

	/// <summary>
	/// Binding to port 0 lets the OS choose a free port; it is read and then the listener is
	/// stopped so the port can be reused.
	/// </summary>
	public static int FreePort()
	{
		System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		l.Start();
		int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public static void Tap(GameObject tile) { EngineHost.Click(tile); }

	/// <summary>Lets a panel that has just opened start (it binds its buttons in Start), then clicks.</summary>
	public static void Press(Game g, string path)
	{
		// The 0.1 s run lets a panel that just opened bind its buttons before the click.
		g.Run(0.1);
		Game.Click(path);
	}

	public static int[] Walls()
	{
		PaidunManager p = PaidunManager.Instance;
		// Counts in wall order 0 (mine), 1 (left), 2 (top), 3 (right).
		return new[] { p.Paudun0, p.Paudun1, p.Paudun2, p.Paudun3 }.Select(w => w.transform.childCount).ToArray();
	}

	/// <summary>A private field of the stand-in server's state.</summary>
	public static T Field<T>(object o, string name)
	{
		// Reads a non-public instance field by reflection and casts it to T.
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}

	/// <summary>The server's table where the human sits.</summary>
	public static Table Table(Game g)
	{
		// Searches all rooms and returns the first table with a human seated; it takes the lock
		// because these are server objects.
		lock (g.Server.Sync) return g.Server.Rooms.SelectMany(r => r.Tables).First(t => t.Human != null);
	}

	/// <summary>What the game writes (Debug.Log) while the action runs.</summary>
	public static string Log(Action a)
	{
		StringWriter w = new StringWriter();
		// The old writer is restored in finally, so output goes back to normal even if the action
		// fails.
		TextWriter old = Console.Out;
		Console.SetOut(w);
		try { a(); } finally { Console.SetOut(old); }
		return w.ToString();
	}
}
