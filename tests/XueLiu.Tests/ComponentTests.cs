using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using gotye;
using UnityEngine;
using Xunit;

/// <summary>Components for scenes of other games (JOBS.md C1, C2), on objects from Data/Parts.json and the prefabs.</summary>
public class ComponentTests
{
	/// <summary>Data/Parts.json built as a root object (the game's Resources get a Test folder for it).</summary>
	static GameObject Parts()
	{
		string dir = Path.Combine(EngineHost.Root, "Resources", "Test");
		Directory.CreateDirectory(dir);
		File.Copy(Path.Combine(Game.Repo, "tests", "XueLiu.Tests", "Data", "Parts.json"), Path.Combine(dir, "Parts.json"));
		return NGUITools.AddChild(null, Resources.Load("Test/Parts") as GameObject);
	}

	static GameObject Prefab(string path)
	{
		return NGUITools.AddChild(null, Resources.Load(path) as GameObject);
	}

	/// <summary>Subscribes to one of EventGameDispatcher's events (the class is internal to the game).</summary>
	static void Listen(string field, Delegate handler)
	{
		FieldInfo f = typeof(xueliuManager).Assembly.GetType("EventGameDispatcher").GetField(field);
		f.SetValue(null, Delegate.CreateDelegate(f.FieldType, handler.Target, handler.Method));
	}

	[Fact]
	public void C1_CardAndColliderCardShowTheTileTurnSelectAndDrag()
	{
		using (Game game = new Game(lobby: false)) {
			GameObject parts = Parts();
			Card card = parts.transform.FindChild("Card").GetComponent<Card>();
			UISprite up = card.up.GetComponent<UISprite>(), down = card.down.GetComponent<UISprite>();
			Global.playerCardPatternType = CardPatternType.Salix;
			card.Value = 0x15;
			card.Depth = 7;
			Assert.Equal(new object[] { "Prefabs/Atlas/SDR_S_Card", "card13", 7 }, new object[] { up.atlas.name, up.spriteName, up.depth });
			Assert.Equal(new object[] { "Prefabs/Atlas/SDR_S_Card", "card13", 7 }, new object[] { down.atlas.name, down.spriteName, down.depth });
			Global.playerCardPatternType = CardPatternType.Normal;
			card.Value = 0x29;
			Assert.Equal(new[] { "Prefabs/Atlas/SDR_N_Card", "card26", "card26" }, new[] { up.atlas.name, up.spriteName, down.spriteName });
			// A discarded tile turns 810 degrees (a quarter turn) when it starts.
			card.CardAniType = Card.AniType.OutCard;
			game.Run(0.1);
			Assert.Equal(Math.Sqrt(0.5), card.transform.localRotation.z, 4);
			Assert.Equal(Math.Sqrt(0.5), card.transform.localRotation.w, 4);

			ColliderCard tile = parts.transform.FindChild("Hand/Tile").GetComponent<ColliderCard>();
			tile.Value = 0x03;
			tile.Depth = 4;
			Assert.Equal(new object[] { "card02", 2, 0, 4 }, new object[] { tile.up.GetComponent<UISprite>().spriteName, tile.Index, tile.Color, tile.up.GetComponent<UISprite>().depth });
			GameObject selected = null, from = null, to = null;
			Listen("gameSelectCardEventHandler", (Action<GameObject>)(go => selected = go));
			Listen("dragDropCardEndEventHandler", (Action<GameObject, GameObject>)((s, d) => { from = s; to = d; }));
			EngineHost.Click(tile.gameObject);
			Assert.Same(tile.gameObject, selected);
			tile.SelectedEffect();
			Assert.Equal(5, tile.transform.FindChild("SelectedCard(Clone)").GetComponent<UISprite>().depth);
			tile.UnSelectedEffect();
			Assert.True(tile.transform.FindChild("SelectedCard(Clone)") == null);
			// Dropped on an untagged object it stays in its group; on a GameCardGroup surface it moves there.
			GameObject hand = tile.transform.parent.gameObject, group = parts.transform.FindChild("Group").gameObject;
			EngineHost.Drag(tile.gameObject, card.gameObject);
			game.Run(0.1);
			Assert.Equal(new[] { hand, hand, hand }, new[] { tile.transform.parent.gameObject, from, to });
			EngineHost.Drag(tile.gameObject, group);
			game.Run(0.1);
			Assert.Equal(new[] { group, hand, group }, new[] { tile.transform.parent.gameObject, from, to });
			Assert.Equal(0, EngineHost.Errors);
		}
	}

	[Fact]
	public void C2_ButtonLogsTipBobsHuBackgroundsSizeAndAnimationsPlayAndGo()
	{
		using (Game game = new Game(lobby: false)) {
			GameObject parts = Parts();
			Func<string, GameObject> part = name => parts.transform.FindChild(name).gameObject;
			GameObject dot = Resources.Load("Prefabs/Anims/SelectedCard") as GameObject;
			int[] huTiles = { 3, 3, 5, 3 };
			for (int p = 0; p < 4; p++) {
				for (int i = 0; i < huTiles[p]; i++) NGUITools.AddChild(part("Hu" + p), dot);
			}
			game.Run(0.1);

			// CardButtonScript: a click writes its log line.
			StringWriter log = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(log);
			try {
				EngineHost.Click(part("Button"));
			} finally {
				Console.SetOut(console);
			}
			Assert.Contains("ss", log.ToString().Split('\n'));

			// HUBGManage: width (seats 0, 2) or height (1, 3) per hu tile; seat 2 stops growing at six.
			Func<int, UIWidget> hu = p => part("Hu" + p).GetComponent<UIWidget>();
			Assert.Equal(new[] { 230, 208, 372, 201 }, new[] { hu(0).width, hu(1).height, hu(2).width, hu(3).height });
			NGUITools.AddChild(part("Hu2"), dot);
			NGUITools.AddChild(part("Hu0"), dot);
			game.Run(0.1);
			Assert.Equal(new[] { 297, 372 }, new[] { hu(0).width, hu(2).width });

			// OutCardTarget bobs between +-length (plus one step), HuaZhuManager loops its frames, PengGangAnima
			// plays its frames and removes itself.
			GameObject huaZhu = Prefab("Prefabs/XueLiu/Animation/HuaZhuAnim");
			GameObject pengGang = Prefab("Prefabs/XueLiu/Animation/PGAnima");
			pengGang.GetComponent<PengGangAnima>().Setinfo(1);
			Assert.Equal("anima_gang", pengGang.transform.FindChild("Lable").GetComponent<UISprite>().spriteName);
			UISprite pengGangBG = pengGang.transform.FindChild("BG").GetComponent<UISprite>();
			List<float> heights = new List<float>();
			List<string> huaZhuFrames = new List<string>(), pengGangFrames = new List<string>();
			for (int i = 0; i < 12; i++) {
				game.Run(0.1);
				heights.Add(part("Bob").transform.localPosition.y);
				huaZhuFrames.Add(huaZhu.GetComponent<UISprite>().spriteName);
				if (pengGangBG.spriteName != null) pengGangFrames.Add(pengGangBG.spriteName);
			}
			Assert.Equal(9, heights.Max(), 3);
			Assert.Equal(-9, heights.Min(), 3);
			Assert.Equal("123412341234", string.Concat(huaZhuFrames).Replace("huazhu_", ""));
			Assert.Equal(new[] { 1, 2, 3, 4, 5 }.Select(f => "anima_frame_" + f), pengGangFrames.Distinct());
			Assert.True(pengGang == null);

			// XueLIuMoneyNumberAnim: the sign, the hu kind or else the pao text, rising, gone after 3 s.
			XueLIuMoneyNumberAnim money = Prefab("Prefabs/XueLiu/Animation/MyMoneyNumberAnim").GetComponent<XueLIuMoneyNumberAnim>();
			money.PlayAnimation(-300, "", "放炮");
			Assert.Equal(new[] { "-300", "放炮" }, new[] { money.mLabelMoney.text, money.HuKindLabel.text });
			money.PlayAnimation(500, "自摸", "放炮");
			Assert.Equal(new[] { "+500", "自摸" }, new[] { money.mLabelMoney.text, money.HuKindLabel.text });
			game.Run(0.2);
			Assert.True(money.transform.localPosition.y > 0);
			game.Run(3);
			Assert.True(money == null);

			// ListenerRoom: the voice room callbacks are taken and change nothing.
			RoomListener voice = new ListenerRoom();
			voice.onEnterRoom(default(GotyeStatusCode), new GotyeRoom());
			voice.onGetRoomList(default(GotyeStatusCode), 0, new List<GotyeRoom>(), new List<GotyeRoom>());
			voice.onGetRoomMemberList(default(GotyeStatusCode), new GotyeRoom(), 0, new List<GotyeUser>(), new List<GotyeUser>());
			voice.onLeaveRoom(default(GotyeStatusCode), null);
			Assert.Equal(0, EngineHost.Errors);
		}
	}
}
