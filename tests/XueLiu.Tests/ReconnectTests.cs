using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Logging on again while seated (JOBS.md T15) and the lost connection (T16), with the reconnect mends
/// of DESIGN.md §8. The server's table waits while I am offline.
/// </summary>
public class ReconnectTests
{
	const string UI = Tab.UI;

	/// <summary>The room closes my connection; the 断开连接！ box takes me to the lobby and the XueLiu tile back to my seat.</summary>
	static void Reconnect(Game g)
	{
		g.Server.Command("sysmsg 4096 维护");
		Tab.Until(g, () => Game.Find("UI Root/MessageBox(Clone)") != null, "the lost-connection box");
		Game.Click("UI Root/MessageBox(Clone)/OK");
		Tab.Until(g, () => Game.Find("UI Root/Rooms/XueLiu") != null, "the lobby");
		g.Run(0.2);
		g.EnterTable();
	}

	/// <summary>Seed 35: I pass the peng offered on the banker's first discard; the others play until I draw.</summary>
	static void ToMyDraw(Game g)
	{
		Tab.Play(g);
		Tab.Until(g, () => Operate.Instance != null, "the peng offer");
		Tab.Press(g, "UI Root/OperateNotifyCards(Clone)/btn_QI");
		Tab.Until(g, () => Tab.G.MySendCardPoint.transform.childCount == 1, "my draw");
	}

	static int[] Counts(params GameObject[] points)
	{
		return points.Select(p => p.transform.childCount).ToArray();
	}

	/// <summary>Mends: the dice-phase path takes the banker from the status before it places the wall, and stops the dice 2 s early.</summary>
	[Fact]
	public void T15_ReconnectInTheDicePhase()
	{
		// Seed 4: banker chair 3 (top), point 1: the deal starts at slot 2 of wall chairMap[3, 1] = 1, not of
		// wall chairMap[0, 1] = 2 that a new table's w_BankUser (0) would give.
		using (Game g = Tab.New(4, c => c.diceSeconds = 150)) {
			g.EnterTable();
			Game.Click(UI + "btn_Start");
			Tab.Until(g, () => Tab.M.mGameStatus == GameConstants.GS_MJ_PAIDUN, "the dice");
			Reconnect(g);
			Tab.Until(g, () => Tab.Go("ClockManage/DiceAnima(Clone)") != null, "the dice again");
			Assert.NotNull(Tab.Go("Player2/Banker"));
			Assert.Null(Tab.Go("btn_Start"));
			UISprite die = Tab.Go("ClockManage/DiceAnima(Clone)/Saizi1").GetComponent<UISprite>();
			double stop = Math.Ceiling(g.Config.scale * g.Config.diceSeconds) - 2;
			g.Run(stop - 0.5);
			Assert.NotEqual("dice_1", die.spriteName);
			g.Run(1);
			Assert.Equal("dice_1", die.spriteName);
			Tab.Until(g, () => Tab.M.mGameStatus == GameConstants.GS_MJ_HUANSANZHANG, "the deal");
			Assert.Equal(new[] { 28, 2, 0, 25 }, Tab.Walls());
		}
	}

	[Fact]
	public void T15_ReconnectWhileChoosingThree()
	{
		using (Game g = Tab.New(35)) {
			g.EnterTable();
			Game.Click(UI + "btn_Start");
			Tab.Until(g, () => Tab.M.mGameStatus == GameConstants.GS_MJ_HUANSANZHANG, "the deal");
			Reconnect(g);
			Tab.Until(g, () => Tab.Hand().Count == 13, "my hand again");
			Assert.Equal(new[] { 13, 13, 14 }, Counts(Tab.M.LeftHandCardPoint, Tab.M.TopHandCardPoint, Tab.M.RightHandCardPoint));
			Assert.Equal(55, Tab.Walls().Sum());
			Assert.NotNull(Tab.Go("Player3/Banker"));
			Assert.Equal("15", Game.Text(UI + "startClock/Label"));
			g.Run(0.1);
			foreach (GameObject t in Tab.Hand().GroupBy(t => Tab.Value(t) >> 4).First(s => s.Count() >= 3).Take(3))
				Tab.Tap(t);
			Game.Click(UI + "btn_Cansel");
			Tab.Until(g, () => Tab.M.mGameStatus == GameConstants.GS_MJ_PLAY, "the round goes on");
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void T15_ReconnectWhileTheExchangeDirectionRolls()
	{
		using (Game g = Tab.New(35, c => c.directionSeconds = 1000)) {
			g.EnterTable();
			Game.Click(UI + "btn_Start");
			Tab.Until(g, () => Tab.M.mGameStatus == GameConstants.GS_MJ_HUANJIA, "the direction dice");
			Reconnect(g);
			Tab.Until(g, () => Tab.Go("HuanSanZhang/CurrentReplaceCards(Clone)") != null, "the four exchanged trios");
			foreach (string seat in new[] { "Left", "Top", "Right" })
				Assert.NotNull(Tab.Go("HuanSanZhang/" + seat + "ReplaceCards(Clone)"));
			Assert.Equal("exchangedir3", Tab.Go("HuanSanZhang").GetComponent<UISprite>().spriteName);
			Assert.NotNull(Tab.Go("ClockManage/DiceAnima(Clone)"));
			List<byte> mine = Tab.Field<List<byte>[]>(Tab.Table(g), "hands")[1];
			Assert.Equal(mine.Select(b => (int)b).OrderBy(v => v), Tab.Hand().Select(Tab.Value));
			Assert.Equal(new[] { 13, 13, 14 }, Counts(Tab.M.LeftHandCardPoint, Tab.M.TopHandCardPoint, Tab.M.RightHandCardPoint));
		}
	}

	/// <summary>
	/// Mends: the play path counts the right seat's discards (not its melds) off the wall, and gives the
	/// hidden hands to the left, top and right points (1, 2, 3), not to the chair numbers; back before the
	/// banker's first discard, I get no discard clock of my own.
	/// </summary>
	[Fact]
	public void T15_ReconnectInPlay()
	{
		using (Game g = Tab.New(35)) {
			ToMyDraw(g);
			CardGroupManager m = Tab.G;
			int[] outs = Counts(m.MyOutCardPoint, m.LeftOutCardPoint, m.TopOutCardPoint, m.RightOutCardPoint);
			Reconnect(g);
			Tab.Until(g, () => Tab.Hand().Count == 14, "my hand with the drawn tile");
			m = Tab.G;
			Assert.Equal(outs, Counts(m.MyOutCardPoint, m.LeftOutCardPoint, m.TopOutCardPoint, m.RightOutCardPoint));
			Assert.Equal(new[] { 13, 13, 13 }, Counts(Tab.M.LeftHandCardPoint, Tab.M.TopHandCardPoint, Tab.M.RightHandCardPoint));
			Table t = Tab.Table(g);
			int left;
			lock (g.Server.Sync) left = Tab.Field<List<byte>>(t, "wall").Count - Tab.Field<int>(t, "pos");
			Assert.Equal(left, Tab.Walls().Sum());
			Assert.NotNull(Tab.Go("Player3/Banker"));
			Assert.Equal("10", Game.Text(UI + "startClock/Label"));
			Assert.Equal(0, EngineHost.Errors);
		}
		using (Game g = Tab.New(35, c => c.directionSeconds = 100)) {
			g.EnterTable();
			Game.Click(UI + "btn_Start");
			Tab.Until(g, () => Tab.M.mGameStatus == GameConstants.GS_MJ_HUANJIA, "the direction dice");
			g.Config.botSeconds = 1000;
			Tab.Until(g, () => Tab.M.mGameStatus == GameConstants.GS_MJ_PLAY, "play");
			Reconnect(g);
			Tab.Until(g, () => Tab.M.mGameStatus == GameConstants.GS_MJ_PLAY && Tab.Hand().Count == 13, "my hand again");
			Assert.DoesNotContain("出牌之前的牌值", Tab.Log(() => g.Run(11)));
		}
	}

	[Fact]
	public void T16_LostConnectionDiscardsMyDrawnTileAndEitherButtonLeaves()
	{
		using (Game g = Tab.New(35)) {
			ToMyDraw(g);
			Assert.NotNull(Tab.Go("startClock"));
			string log = Tab.Log(() => {
				g.Server.Command("sysmsg 4096 维护");
				Tab.Until(g, () => Game.Find("UI Root/MessageBox(Clone)") != null, "the lost-connection box");
			});
			Assert.Equal("断开连接！", Game.Text("UI Root/MessageBox(Clone)/Message"));
			Assert.Contains("出牌之前的牌值：" + Tab.M.SendCardData, log);
			Assert.Null(Tab.Go("startClock"));
			Game.Click("UI Root/MessageBox(Clone)/Cancel");
			Tab.Until(g, () => Game.Find("UI Root/Rooms/XueLiu") != null, "the lobby");
		}
	}
}
