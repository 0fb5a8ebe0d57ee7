using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the table jobs rest on, run in the table scene while it waits for ready (the server deals nothing
/// until then): ting analysis, the three-tile choice, the gang order, the wall slots and the result panel.
/// </summary>
public class RuleTests
{
	static Game Table()
	{
		Game game = new Game();
		game.EnterTable();
		game.Run(0.2);
		return game;
	}

	/// <summary>My hand as the game holds it: the tile values and the tiles shown.</summary>
	static CardGroupManager Hand(params int[] tiles)
	{
		CardGroupManager.Instance.CardIndexArray = tiles;
		CardGroupManager.Instance.UpsetHandCards(tiles);
		return CardGroupManager.Instance;
	}

	/// <summary>The values of the hand tiles that pass the test, in hand order, once each.</summary>
	static int[] Values(System.Func<GameObject, bool> test)
	{
		Transform hand = CardGroupManager.Instance.MyHandCardPoint.transform;
		List<int> found = new List<int>();
		for (int i = 0; i < hand.childCount; i++) {
			GameObject tile = hand.GetChild(i).gameObject;
			if (test(tile)) found.Add(tile.GetComponent<CardManager>().Index);
		}
		return found.Distinct().ToArray();
	}

	static GameObject Tile(int value)
	{
		Transform hand = CardGroupManager.Instance.MyHandCardPoint.transform;
		for (int i = 0; ; i++) {
			if (hand.GetChild(i).GetComponent<CardManager>().Index == value) return hand.GetChild(i).gameObject;
		}
	}

	static int[] Marked()
	{
		return Values(t => t.transform.FindChild("TingLogo").gameObject.activeSelf);
	}

	[Fact]
	public void TingAnalysisMarksDiscardsThatLeaveAWaitAlsoWhenRunsMustComeFirst()
	{
		using (Game game = Table()) {
			int me = DataManager.Instance.GameData.meChairID;
			// Without 24, 4 or 7 completes 3455566(7) only as runs 345 456 567 / 345 567 567: triplets first misses it.
			CardGroupManager cg = Hand(3, 4, 5, 5, 5, 6, 6, 7, 17, 17, 24, 25, 25, 25);
			cg.StartAnlyseTing(cg.CardIndexArray);
			Assert.Equal(new[] { 24 }, Marked());
			Assert.Equal(new[] { 4, 7 }, cg.TingList[24].ToArray());
			Assert.All(cg.TingList.Where(p => p.Key != 24), p => Assert.Empty(p.Value));
			cg.AddOutCard(me, 24);
			Assert.Equal(new[] { 4, 7 }, cg.TingCardList.ToArray());
			game.Run(0.1);
			Assert.True(cg.btn_TingCard.activeSelf);
			// No discard leaves a wait: no marks, no waits, no ting button.
			cg = Hand(1, 2, 4, 5, 7, 8, 9, 17, 18, 20, 21, 23, 24, 25);
			cg.StartAnlyseTing(cg.CardIndexArray);
			Assert.Empty(Marked());
			Assert.Equal(14, cg.TingList.Count);
			Assert.All(cg.TingList, p => Assert.Empty(p.Value));
			cg.AddOutCard(me, 9);
			Assert.Empty(cg.TingCardList);
			game.Run(0.1);
			Assert.False(cg.btn_TingCard.activeSelf);
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void HuanCardsGivesTheFirstThreeOfTheSuitItsBranchesChoose()
	{
		using (Game game = Table()) {
			// Tiles of 1-9, 17-25, 33-41 in the hand -> the suit whose first three are sent: the fewest of three
			// suits held thrice (ties: 1-9, then 33-41), the fewer of two, or the only one held more than three times.
			int[,] cases = {
				{ 3, 5, 5, 1 }, { 5, 3, 5, 17 }, { 5, 4, 4, 33 }, { 4, 4, 5, 1 },
				{ 2, 5, 6, 17 }, { 2, 6, 5, 33 }, { 5, 2, 6, 1 }, { 6, 2, 5, 33 }, { 5, 6, 2, 1 }, { 6, 5, 2, 17 },
				{ 2, 9, 2, 17 }, { 11, 1, 1, 1 }, { 1, 1, 11, 33 } };
			CardGroupManager cg = CardGroupManager.Instance;
			for (int c = 0; c < cases.GetLength(0); c++) {
				List<int> hand = new List<int>();
				for (int suit = 2; suit >= 0; suit--) {
					for (int i = 0; i < cases[c, suit]; i++) hand.Add(1 + 16 * suit + i % 9);
				}
				cg.CardIndexArray = hand.ToArray();
				cg.Exchange3CardData = new byte[3];
				cg.huanCards();
				int first = cases[c, 3];
				Assert.Equal(new byte[] { (byte)first, (byte)(first + 1), (byte)(first + 2) }, cg.Exchange3CardData);
			}
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void ThreeTilePickRestartsOnAnotherSuitAndOffersConfirmAtThree()
	{
		using (Game game = Table()) {
			xueliuManager.Instance.mGameStatus = GameConstants.GS_MJ_HUANSANZHANG;
			Hand(1, 2, 3, 17, 18, 19, 33, 34, 35, 36, 37, 38, 39);
			game.Run(0.1);
			List<int> picked = CardGroupManager.Instance.HuanSanZhangList;
			foreach (int v in new[] { 33, 1, 17, 33 }) {
				EngineHost.Click(Tile(v));
				Assert.Equal(new[] { v }, picked.ToArray());
			}
			Assert.Equal(new[] { 33 }, Values(t => t.transform.localPosition.y >= 49));
			EngineHost.Click(Tile(34));
			EngineHost.Click(Tile(34));
			Assert.Equal(new[] { 33 }, picked.ToArray());
			Assert.False(xueliuManager.Instance.btn_Cansel.activeSelf);
			EngineHost.Click(Tile(34));
			EngineHost.Click(Tile(35));
			Assert.Equal(new[] { 33, 34, 35 }, picked.ToArray());
			Assert.Equal(new[] { 33, 34, 35 }, Values(t => t.transform.localPosition.y >= 49));
			Assert.True(xueliuManager.Instance.btn_Cansel.activeSelf);
			Assert.True(xueliuManager.Instance.btn_ReChooseSan.activeSelf);
			Assert.NotNull(Game.Find("UI Root/Exchange3Mask(Clone)"));
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	/// <summary>Clicks the gang button of a new operation bar; the tile the gang went with.</summary>
	static int Gang(Game game, byte action, byte drawn, params int[] hand)
	{
		xueliuManager.Instance.m_ActionMask = action;
		xueliuManager.Instance.SendCardData = drawn;
		Hand(hand);
		GameObject bar = NGUITools.AddChild(Game.Find("UI Root"), Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards") as GameObject);
		bar.GetComponent<Operate>().SetInfo(4);
		game.Run(0.1);
		EngineHost.Click(bar.transform.FindChild("btn_Gang").gameObject);
		Assert.Null(Game.Find("UI Root/OperateNotifyCards(Clone)"));
		return CardGroupManager.Instance.lastGangCardIndex;
	}

	[Fact]
	public void GangGoesWithFourOfTheActionTileThenFourInHandThenAPengThenTheDiscard()
	{
		using (Game game = Table()) {
			CardGroupManager.Instance.PengList.AddRange(new[] { 3, 6 });
			Assert.Equal(7, Gang(game, 7, 6, 3, 5, 5, 5, 5, 7, 7, 7, 7, 9));
			Assert.Equal(5, Gang(game, 9, 6, 3, 5, 5, 5, 5, 7, 7, 7, 9));
			Assert.Equal(6, Gang(game, 9, 6, 3, 5, 5, 5, 7, 7, 7, 9));
			Assert.Equal(3, Gang(game, 9, 8, 3, 5, 5, 5, 7, 7, 7, 9));
			Assert.Equal(9, Gang(game, 9, 8, 2, 5, 5, 5, 7, 7, 7, 9));
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void DeleteArrDeleteItemAndIsHuaZhu()
	{
		// One copy per value listed; values not held are skipped; an emptied array is null.
		Assert.Equal(new[] { 2, 5, 5 }, xueliuLogic.DeleteArr(new[] { 5, 5, 9 }, new[] { 5, 2, 5, 5, 5 }));
		Assert.Null(xueliuLogic.DeleteArr(new[] { 4, 4 }, new[] { 4, 4 }));
		Assert.Equal(new[] { 3, 3 }, xueliuLogic.DeleteItem(3, new[] { 3, 3, 3 }));
		Assert.Equal(new[] { 1, 2 }, xueliuLogic.DeleteItem(9, new[] { 1, 2 }));
		Assert.Null(xueliuLogic.DeleteItem(7, new[] { 7 }));
		// HuaZhu: all three suits between the hand and the melds.
		Assert.False(xueliuLogic.IsHuaZhu(new[] { 1, 9, 17, 25 }, null));
		Assert.True(xueliuLogic.IsHuaZhu(new[] { 1, 17, 33 }, null));
		Assert.True(xueliuLogic.IsHuaZhu(new[] { 1, 2, 17 }, new[] { 41, 41, 41 }));
		Assert.False(xueliuLogic.IsHuaZhu(null, new[] { 9, 33 }));
	}

	/// <summary>Tiles left on walls 0 (mine), 1 (left), 2 (top), 3 (right).</summary>
	static string Walls()
	{
		PaidunManager p = PaidunManager.Instance;
		return string.Join(",", new[] { p.Paudun0, p.Paudun1, p.Paudun2, p.Paudun3 }.Select(w => w.transform.childCount));
	}

	/// <summary>Slots 1-28 are wall 0, 29-54 wall 1, 55-82 wall 2, 83-108 wall 3; the deal takes 53 from wall start + point * 2.</summary>
	[Fact]
	public void DealStartsOnTheChosenWallAfterThePoint()
	{
		using (Game game = Table()) {
			PaidunManager p = PaidunManager.Instance;
			Assert.Equal("28,26,28,26", Walls());
			p.SetInfo(3, 0);
			p.SendAllCard();
			Assert.Equal("6,0,23,26", Walls());
			Assert.Equal(-2 * XueLiuGlobal.P02_Del_Paidun0, p.Paudun0.transform.GetChild(5).localPosition.x);
			p.Upset();
			p.SetInfo(6, 1);
			p.SendAllCard();
			Assert.Equal("28,12,0,15", Walls());
			p.Upset();
			p.SetInfo(1, 2);
			p.SendAllCard();
			Assert.Equal("27,26,2,0", Walls());
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	/// <summary>Fails on the first commit: SendAllCard sets no start for wall 3 (83 + point * 2), so the deal goes on
	/// from wherever the last one stopped (slot 1 on a new table).</summary>
	[Fact]
	public void DealOnTheRightPlayersWallStartsThere()
	{
		using (Game game = Table()) {
			PaidunManager.Instance.SetInfo(2, 3);
			PaidunManager.Instance.SendAllCard();
			Assert.Equal("0,23,28,4", Walls());
		}
	}

	/// <summary>Fails on the first commit: PaidunManager's count of dealt tiles is never reset, so from the second
	/// round on the deal takes the start wall's first tiles instead of those after the point.</summary>
	[Fact]
	public void SecondRoundDealAgainLeavesTheTilesBeforeThePoint()
	{
		using (Game game = Table()) {
			PaidunManager p = PaidunManager.Instance;
			for (int round = 1; round <= 2; round++) {
				p.Upset();
				p.SetInfo(3, 0);
				p.SendAllCard();
				Assert.Equal(-2 * XueLiuGlobal.P02_Del_Paidun0, p.Paudun0.transform.GetChild(5).localPosition.x);
			}
		}
	}

	[Fact]
	public void ResultPanelSeatsLeftTopRightAndMeWithSignsHuFenFangPaoAndTax()
	{
		using (Game game = Table()) {
			Assert.True(game.RunUntil(() => Game.Find("UI Root/GameUI/Player2") != null && Game.Find("UI Root/GameUI/Player3") != null));
			xueliuManager m = xueliuManager.Instance;
			long[] score = new long[4];
			int me = DataManager.Instance.GameData.meChairID;
			score[me] = -300;
			score[m.sPlayer] = 500;
			score[m.dPlayer] = 0;
			score[m.xPlayer] = -200;
			CardGroupManager.Instance.myfangpaoScore = -400;
			GameObject panel = NGUITools.AddChild(Game.Find("UI Root"), Resources.Load("Prefabs/XueLiu/Common/GameEnd") as GameObject);
			GameEnd end = panel.GetComponent<GameEnd>();
			end.setInfo(score, 20);
			string[] names = new[] { m.sGamePlayer, m.dGamePlayer, m.xGamePlayer }.Select(p => Utility.GetPlatfromEncodingString(p.szName)).ToArray();
			Assert.Equal(3, names.Distinct().Count(n => n != ""));
			Assert.Equal(new[] { names[0], "+ 500", names[1], "+ 0", names[2], "-200", "川妹子", "-300" },
				new[] { end.name0, end.Score0, end.name1, end.Score1, end.name2, end.Score2, end.name3, end.Score3 }.Select(l => l.text));
			Assert.Equal(new[] { "wintag", "wintag", null, null },
				new[] { end.user0tiitle, end.user1tiitle, end.user2tiitle, end.user3tiitle }.Select(t => t.GetComponent<UISprite>().spriteName));
			Assert.Equal("本局服务费：20", end.lTax.text);
			Assert.Equal("胡分：100", end.winScore.text);
			Assert.Equal("放炮: -400", end.loseScore.text);
			score[me] = 300;
			CardGroupManager.Instance.myfangpaoScore = 0;
			end.setInfo(score, 20);
			Assert.Equal("+300", end.Score3.text);
			Assert.Equal("wintitle", end.user3tiitle.GetComponent<UISprite>().spriteName);
			Assert.Equal("胡分：300", end.winScore.text);
			Assert.Equal(0, EngineHost.Errors);
		}
	}
}
