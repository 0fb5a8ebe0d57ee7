// Stand-in game server: one table and its round. Phases: free, wall dice, choose three, exchange
// direction dice, play. Bots fill the seats the human leaves free. While the human is offline or
// its table scene has not asked for the scene yet, nothing moves: the pending deadline waits.
using System;
using System.Collections.Generic;

public class Table {
	public readonly Room Room;
	public readonly int Number;
	public readonly User[] Seats = new User[4];
	public int Phase = GameConstants.GAME_SCENE_FREE;

	readonly Random rnd;
	double deadline = -1, last;
	List<byte> wall = new List<byte>();
	int pos, banker = -1, cur, claimFrom = -1, firstWinner;
	ushort dice, dice2;
	byte drawn, claimTile, offer, offerCard;
	List<byte>[] hands, discards;
	List<Meld>[] melds;
	byte[][] chosen;
	bool[] won;
	long[] score;

	public Table(Room room, int number, int seed) {
		Room = room;
		Number = number;
		rnd = new Random(seed + number);
		Clear();
	}

	void Clear() {
		hands = new List<byte>[4];
		discards = new List<byte>[4];
		melds = new List<Meld>[4];
		for (int i = 0; i < 4; i++) {
			hands[i] = new List<byte>();
			discards[i] = new List<byte>();
			melds[i] = new List<Meld>();
		}
		chosen = new byte[4][];
		won = new bool[4];
		score = new long[4];
		claimFrom = -1;
		offer = drawn = 0;
		firstWinner = -1;
	}

	public User Human {
		get {
			foreach (User u in Seats)
				if (u != null && !u.IsBot) return u;
			return null;
		}
	}

	int HumanChair { get { User h = Human; return h == null ? -1 : h.P.wChairID; } }

	public int People {
		get {
			int n = 0;
			foreach (User u in Seats)
				if (u != null) n++;
			return n;
		}
	}

	bool Present { get { User h = Human; return h != null && h.Conn != null && h.Entered; } }

	double Now { get { return Room.Server.Now; } }

	void After(double seconds) {
		deadline = Now + Room.Server.Config.scale * seconds;
	}

	// The phase time the client is told: the scaled seconds, rounded up.
	byte Secs(double seconds) {
		return (byte)Math.Ceiling(Room.Server.Config.scale * seconds);
	}

	/// <summary>Runs the pending step when its time has come; an absent human holds the clock.</summary>
	public void Tick() {
		double now = Now;
		if (!Present && deadline >= 0)
			deadline += now - last;
		last = now;
		if (!Present || deadline < 0 || now < deadline)
			return;
		deadline = -1;
		if (Phase == GameConstants.GAME_SCENE_FREE) {
			foreach (User u in Seats)
				if (u != null && u.IsBot && u.P.cbUserStatus == GameConstants.US_SIT)
					Room.SetStatus(u, GameConstants.US_READY);
			TryStart();
		} else if (Phase == GameConstants.GS_MJ_PAIDUN) {
			Deal();
		} else if (Phase == GameConstants.GS_MJ_HUANSANZHANG) {
			Choose(HumanChair, Tiles.PickThree(hands[HumanChair]));
		} else if (Phase == GameConstants.GS_MJ_HUANJIA) {
			Exchange();
		} else if (Phase == GameConstants.GS_MJ_PLAY) {
			BotTurn();
		}
	}

	void ToHuman(ushort sub, byte[] body) {
		User h = Human;
		if (h != null)
			h.Send(CmdStruct.MDM_GF_GAME, sub, body);
	}

	/// <summary>The human's table scene asks for the option and the scene of the current phase.</summary>
	public void SendScene(User u) {
		u.Entered = true;
		last = Now;
		CMD_GF_Option o = new CMD_GF_Option();
		o.bGameStatus = (byte)Phase;
		u.Send(CmdStruct.MDM_GF_FRAME, CmdStruct.SUB_GF_OPTION, o.ToArray());
		byte[] scene;
		int me = u.P.wChairID;
		if (Phase == GameConstants.GS_MJ_PAIDUN) {
			CMDXueLiu.CMD_S_StatusQueDingPaiDun s = new CMDXueLiu.CMD_S_StatusQueDingPaiDun();
			s.wBankerUser = (ushort)banker;
			s.wSiceCount = dice;
			s.cbQueDingPaiDunTime = Secs(Room.Server.Config.diceSeconds);
			scene = s.ToArray();
			After(Room.Server.Config.diceSeconds);
		} else if (Phase == GameConstants.GS_MJ_HUANSANZHANG) {
			CMDXueLiu.CMD_S_StatusXuanSanZhang s = new CMDXueLiu.CMD_S_StatusXuanSanZhang();
			s.wBankerUser = s.wCurrentUser = (ushort)banker;
			s.wSiceCount = dice;
			s.cbCardCount = (byte)hands[me].Count;
			s.cbCardData = hands[me].ToArray();
			scene = s.ToArray();
			After(Room.Server.Config.chooseSeconds);
		} else if (Phase == GameConstants.GS_MJ_HUANJIA) {
			CMDXueLiu.CMD_S_StatusQueDingHuanJia s = new CMDXueLiu.CMD_S_StatusQueDingHuanJia();
			s.wBankerUser = s.wCurrentUser = (ushort)banker;
			s.wSiceCount = dice2;
			s.cbQueDingHuanJiaTime = Secs(Room.Server.Config.directionSeconds);
			s.cbCardCount = (byte)hands[me].Count;
			s.cbCardData = hands[me].ToArray();
			scene = s.ToArray();
			After(Room.Server.Config.directionSeconds);
		} else if (Phase == GameConstants.GS_MJ_PLAY) {
			scene = PlayScene(me);
		} else {
			CMDXueLiu.CMD_S_StatusFree s = new CMDXueLiu.CMD_S_StatusFree();
			s.lCellScore = Room.Config.cell;
			scene = s.ToArray();
			After(Room.Server.Config.botSeconds);
		}
		u.Send(CmdStruct.MDM_GF_FRAME, CmdStruct.SUB_GF_SCENE, scene);
	}

	byte[] PlayScene(int me) {
		CMDXueLiu.CMD_S_StatusPlay s = new CMDXueLiu.CMD_S_StatusPlay();
		s.lCellScore = Room.Config.cell;
		s.wBankerUser = (ushort)banker;
		s.wCurrentUser = (ushort)cur;
		s.wSiceCount = dice;
		s.cbActionMask = offer;
		s.cbActionCard = offerCard;
		s.cbSendCardData = cur == me ? drawn : (byte)0;
		s.bHaveHu = won[me];
		s.cbCardCount = (byte)hands[me].Count;
		s.cbCardData = hands[me].ToArray();
		s.cbWeaveCount = new byte[4];
		s.WeaveItemArray = new CMDXueLiu.CMD_WeaveItem[16];
		s.cbDiscardCount = new byte[4];
		s.cbDiscardCard = new byte[220];
		for (int c = 0; c < 4; c++) {
			s.cbWeaveCount[c] = (byte)melds[c].Count;
			for (int i = 0; i < melds[c].Count; i++) {
				s.WeaveItemArray[c * 4 + i].cbWeaveKind = melds[c][i].Kind;
				s.WeaveItemArray[c * 4 + i].cbCenterCard = melds[c][i].Tile;
			}
			s.cbDiscardCount[c] = (byte)discards[c].Count;
			discards[c].CopyTo(s.cbDiscardCard, c * 55);
		}
		return s.ToArray();
	}

	/// <summary>The human is ready, or a bot was made ready: a full ready table starts a round.</summary>
	public void TryStart() {
		if (Phase != GameConstants.GAME_SCENE_FREE || !Present)
			return;
		foreach (User u in Seats)
			if (u == null || u.P.cbUserStatus != GameConstants.US_READY) return;
		Clear();
		foreach (User u in Seats)
			Room.SetStatus(u, User.Playing);
		if (banker < 0)
			banker = rnd.Next(4);
		wall = Tiles.Wall(rnd);
		pos = 0;
		dice = Dice();
		Phase = GameConstants.GS_MJ_PAIDUN;
		CMDXueLiu.CMD_S_Banker b = new CMDXueLiu.CMD_S_Banker();
		b.wBankerUser = (ushort)banker;
		ToHuman(CmdStruct.SUB_S_BANKER, b.ToArray());
		CMDXueLiu.CMD_S_QueDingPaiDun d = new CMDXueLiu.CMD_S_QueDingPaiDun();
		d.wSiceCount = dice;
		d.cbQueDingPaiDunTime = Secs(Room.Server.Config.diceSeconds);
		ToHuman(CmdStruct.SUB_S_QUEDING_PAIDUN, d.ToArray());
		After(Room.Server.Config.diceSeconds);
		Room.TableChanged(this);
	}

	// Two dice; the client reads the high byte as the point.
	ushort Dice() {
		return (ushort)((rnd.Next(1, 7) << 8) | rnd.Next(1, 7));
	}

	void Deal() {
		for (int i = 0; i < 4; i++) {
			int c = (banker + i) % 4;
			for (int k = c == banker ? 14 : 13; k > 0; k--)
				hands[c].Add(wall[pos++]);
		}
		Phase = GameConstants.GS_MJ_HUANSANZHANG;
		int h = HumanChair;
		CMDXueLiu.CMD_S_HuanSanZhang s = new CMDXueLiu.CMD_S_HuanSanZhang();
		s.cbCardCount = (byte)hands[h].Count;
		s.cbCardData = hands[h].ToArray();
		ToHuman(CmdStruct.SUB_S_HUAN_SAN_ZHANG, s.ToArray());
		After(Room.Server.Config.chooseSeconds);
		for (int c = 0; c < 4; c++)
			if (Seats[c].IsBot) Choose(c, Tiles.PickThree(hands[c]));
	}

	/// <summary>A chair gives its three tiles: one colour, all in its hand.</summary>
	void Choose(int c, byte[] three) {
		if (Phase != GameConstants.GS_MJ_HUANSANZHANG || chosen[c] != null || three == null || three.Length != 3)
			return;
		List<byte> rest = new List<byte>(hands[c]);
		foreach (byte t in three)
			if (t >> 4 != three[0] >> 4 || !rest.Remove(t)) return;
		chosen[c] = three;
		CMDXueLiu.CMD_S_CardExchanger e = new CMDXueLiu.CMD_S_CardExchanger();
		e.wChairID = (ushort)c;
		ToHuman(CmdStruct.SUB_S_CARD_EXCHANGER, e.ToArray());
		foreach (byte[] x in chosen)
			if (x == null) return;
		Phase = GameConstants.GS_MJ_HUANJIA;
		dice2 = Dice();
		CMDXueLiu.CMD_S_QueDingHuanJia d = new CMDXueLiu.CMD_S_QueDingHuanJia();
		d.wSiceCount = dice2;
		d.cbQueDingHuanJiaTime = Secs(Room.Server.Config.directionSeconds);
		ToHuman(CmdStruct.SUB_S_QUEDING_HUANJIA, d.ToArray());
		After(Room.Server.Config.directionSeconds);
	}

	// The tiles move by the direction die, then play starts with the banker's discard.
	void Exchange() {
		int point = dice2 >> 8;
		for (int c = 0; c < 4; c++)
			foreach (byte t in chosen[c]) hands[c].Remove(t);
		for (int c = 0; c < 4; c++)
			hands[Tiles.Target(c, point)].AddRange(chosen[c]);
		CMDXueLiu.CMD_S_ExchangeCardResult r = new CMDXueLiu.CMD_S_ExchangeCardResult();
		r.wSiceCount = dice2;
		ToHuman(CmdStruct.SUB_S_EXCHANGE_RESULT, r.ToArray());
		Phase = GameConstants.GS_MJ_PLAY;
		cur = banker;
		int h = HumanChair;
		if (h == banker)
			SelfOffer(h, hands[h][hands[h].Count - 1]);
		CMDXueLiu.CMD_S_GameStart s = new CMDXueLiu.CMD_S_GameStart();
		s.lCellScore = Room.Config.cell;
		s.wBankerUser = s.wCurrentUser = (ushort)banker;
		s.cbUserAction = offer;
		s.cbActionCard = offerCard;
		s.cbCardData = hands[h].ToArray();
		ToHuman(CmdStruct.SUB_S_GAME_START, s.ToArray());
		if (Seats[banker].IsBot)
			After(Room.Server.Config.botSeconds);
	}

	// What the human may do on its own turn: hu, or gang (four held, or a held tile on a peng).
	void SelfOffer(int c, byte card) {
		offer = 0;
		offerCard = card;
		if (Tiles.CanHu(hands[c], melds[c]))
			offer |= Tiles.Hu;
		if (pos < wall.Count && (Tiles.Four(hands[c]) != 0 || Tiles.Added(hands[c], melds[c]) != 0))
			offer |= Tiles.Gang;
	}

	void BotTurn() {
		if (Seats[cur].IsBot && claimFrom < 0) {
			if (drawn != 0 && Tiles.CanHu(hands[cur], melds[cur]))
				SelfWin(cur);
			else
				Discard(cur, Tiles.BotDiscard(hands[cur]));
		}
	}

	/// <summary>The human's discard, on its turn, of a tile it holds.</summary>
	public void OutCard(User u, byte tile) {
		int c = u.P.wChairID;
		if (Phase == GameConstants.GS_MJ_PLAY && cur == c && claimFrom < 0 && hands[c].Contains(tile))
			Discard(c, tile);
	}

	public void XuanSanZhang(User u, byte[] three) {
		Choose(u.P.wChairID, three);
	}

	/// <summary>The human answers an offer: 0 pass, 8 peng, 32 gang, 64 hu.</summary>
	public void Operate(User u, byte code, byte card) {
		int c = u.P.wChairID;
		if (Phase != GameConstants.GS_MJ_PLAY)
			return;
		if (claimFrom >= 0 && offer != 0) {
			if ((code != Tiles.Hu && code != Tiles.Peng && code != Tiles.Gang) || (offer & code) == 0) {
				BotsClaim();
			} else if (code == Tiles.Hu) {
				int from = claimFrom;
				byte t = claimTile;
				discards[from].RemoveAt(discards[from].Count - 1);
				List<byte> full = new List<byte>(hands[c]);
				full.Add(t);
				Win(c, from, t, full);
				Draw((c + 3) % 4, false);
			} else {
				Claim(c, code);
			}
		} else if (cur == c && claimFrom < 0) {
			if (code == Tiles.Hu && Tiles.CanHu(hands[c], melds[c])) {
				SelfWin(c);
			} else if (code == Tiles.Gang && pos < wall.Count) {
				Meld m = melds[c].Find(x => x.Kind == Tiles.Peng && x.Tile == card);
				if (Tiles.Count(hands[c], card) == 4) {
					hands[c].RemoveAll(t => t == card);
					melds[c].Add(new Meld(Tiles.Gang, card, c));
				} else if (m != null && hands[c].Remove(card)) {
					m.Kind = Tiles.Gang;
				} else {
					return;
				}
				Result(c, c, Tiles.Gang, card);
				Draw(c, true);
			} else if (code == 0) {
				offer = 0;
			}
		}
	}

	void Discard(int c, byte t) {
		hands[c].Remove(t);
		discards[c].Add(t);
		drawn = offer = 0;
		CMDXueLiu.CMD_S_OutCard o = new CMDXueLiu.CMD_S_OutCard();
		o.wOutCardUser = (ushort)c;
		o.cbOutCardData = t;
		ToHuman(CmdStruct.SUB_S_OUT_CARD, o.ToArray());
		claimFrom = c;
		claimTile = t;
		int h = HumanChair;
		if (h != c) {
			int n = Tiles.Count(hands[h], t);
			List<byte> full = new List<byte>(hands[h]);
			full.Add(t);
			if (Tiles.CanHu(full, melds[h]))
				offer |= Tiles.Hu;
			if (!won[h] && n >= 2)
				offer |= Tiles.Peng;
			if (!won[h] && n == 3 && pos < wall.Count)
				offer |= Tiles.Gang;
		}
		if (offer != 0) {
			offerCard = t;
			CMDXueLiu.CMD_S_OperateNotify n = new CMDXueLiu.CMD_S_OperateNotify();
			n.cbActionMask = offer;
			n.cbActionCard = t;
			ToHuman(CmdStruct.SUB_S_OPERATE_NOTIFY, n.ToArray());
		} else {
			BotsClaim();
		}
	}

	// Bots that hold a pair of the discard take it (in turn order); otherwise the next chair draws.
	void BotsClaim() {
		offer = 0;
		for (int k = 1; k < 4; k++) {
			int c = (claimFrom + 4 - k) % 4;
			if (Seats[c].IsBot && !won[c] && Tiles.Count(hands[c], claimTile) >= 2) {
				Claim(c, Tiles.Peng);
				return;
			}
		}
		int next = (claimFrom + 3) % 4;
		claimFrom = -1;
		Draw(next, false);
	}

	// Chair c takes the discard: peng (then discards) or gang (then draws a replacement).
	void Claim(int c, byte code) {
		int from = claimFrom;
		byte t = claimTile;
		claimFrom = -1;
		offer = 0;
		discards[from].RemoveAt(discards[from].Count - 1);
		for (int k = code == Tiles.Gang ? 3 : 2; k > 0; k--)
			hands[c].Remove(t);
		melds[c].Add(new Meld(code, t, from));
		Result(c, from, code, t);
		cur = c;
		if (code == Tiles.Gang)
			Draw(c, true);
		else if (Seats[c].IsBot)
			After(Room.Server.Config.botSeconds);
	}

	void Result(int c, int from, byte code, byte t) {
		CMDXueLiu.CMD_S_OperateResult r = new CMDXueLiu.CMD_S_OperateResult();
		r.wOperateUser = (ushort)c;
		r.wProvideUser = (ushort)from;
		r.cbOperateCode = code;
		r.cbOperateCard = t;
		ToHuman(CmdStruct.SUB_S_OPERATE_RESULT, r.ToArray());
	}

	void SelfWin(int c) {
		byte t = drawn != 0 ? drawn : hands[c][hands[c].Count - 1];
		List<byte> full = new List<byte>(hands[c]);
		hands[c].Remove(t);
		Win(c, c, t, full);
		Draw((c + 3) % 4, false);
	}

	// Scores a win: the provider pays, or on a self-draw all three others pay.
	void Win(int c, int from, byte t, List<byte> full) {
		ushort kind = Tiles.Kind(full, melds[c]);
		long pay = Room.Config.cell * Tiles.Fan(kind);
		CMDXueLiu.CMD_S_NotifyUserHu n = new CMDXueLiu.CMD_S_NotifyUserHu();
		n.wHuUser = (ushort)c;
		n.wProvideUser = (ushort)from;
		n.cbChiHuCard = t;
		n.bWinUser = new bool[4];
		n.bWinUser[c] = true;
		n.lHuScore = new long[4];
		n.wChiHuKind = new ushort[4];
		n.wChiHuKind[c] = kind;
		for (int o = 0; o < 4; o++) {
			if (o != c && (from == c || o == from)) {
				n.lHuScore[o] -= pay;
				n.lHuScore[c] += pay;
			}
		}
		for (int o = 0; o < 4; o++)
			score[o] += n.lHuScore[o];
		won[c] = true;
		if (firstWinner < 0)
			firstWinner = c;
		drawn = offer = 0;
		ToHuman(CmdStruct.SUB_S_NOTIFY_HU, n.ToArray());
	}

	void Draw(int c, bool gang) {
		claimFrom = -1;
		if (pos >= wall.Count) {
			End();
			return;
		}
		byte t = wall[pos++];
		hands[c].Add(t);
		cur = c;
		drawn = t;
		offer = 0;
		int h = HumanChair;
		if (c == h)
			SelfOffer(c, t);
		CMDXueLiu.CMD_S_SendCard s = new CMDXueLiu.CMD_S_SendCard();
		s.wCurrentUser = (ushort)c;
		s.cbCardData = c == h ? t : (byte)0;
		s.cbActionMask = offer;
		s.bIsGang = gang;
		ToHuman(CmdStruct.SUB_S_SEND_CARD, s.ToArray());
		if (c != h)
			After(Room.Server.Config.botSeconds);
	}

	// The wall is empty: each chair pays the table tax, scores and counts go to the room.
	void End() {
		Phase = GameConstants.GAME_SCENE_FREE;
		long tax = Room.Config.tax;
		CMDXueLiu.CMD_S_GameEnd e = new CMDXueLiu.CMD_S_GameEnd();
		e.lGameScore = new long[4];
		e.lTax = tax;
		e.cbCardCount = new byte[4];
		e.cbCardData = new byte[56];
		for (int c = 0; c < 4; c++) {
			GamePlayer p = Seats[c].P;
			e.lGameScore[c] = score[c] - tax;
			p.lScore += e.lGameScore[c];
			if (e.lGameScore[c] > 0) p.lWinCount++;
			else if (e.lGameScore[c] < 0) p.lLostCount++;
			else p.lDrawCount++;
			e.cbCardCount[c] = (byte)hands[c].Count;
			hands[c].CopyTo(e.cbCardData, c * 14);
			Room.Broadcast(CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_USER_SCORE, Seats[c].Score());
		}
		ToHuman(CmdStruct.SUB_S_GAME_END, e.ToArray());
		foreach (User u in Seats)
			Room.SetStatus(u, GameConstants.US_SIT);
		if (firstWinner >= 0)
			banker = firstWinner;
		After(Room.Server.Config.botSeconds);
		Room.TableChanged(this);
	}

	/// <summary>The human leaves: an unfinished round is dropped and the seats empty.</summary>
	public void Abort() {
		Phase = GameConstants.GAME_SCENE_FREE;
		deadline = -1;
		Clear();
	}

	public void Trustee(User u, bool on) {
		CMDXueLiu.CMD_S_Trustee t = new CMDXueLiu.CMD_S_Trustee();
		t.wChairID = u.P.wChairID;
		t.bTrustee = on;
		ToHuman(CmdStruct.SUB_S_TRUSTEE, t.ToArray());
	}
}
