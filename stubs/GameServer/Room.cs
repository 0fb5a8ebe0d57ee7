// Stand-in game server: one room (gold, tailor or match) on its own port: logon, users, seats,
// statuses, chat, and the frame and game messages of its tables.
using System;
using System.Collections.Generic;

public class Room {
	public readonly GameServer Server;
	public readonly RoomConfig Config;
	public readonly List<User> Users = new List<User>();
	public readonly Table[] Tables;

	public Room(GameServer server, RoomConfig config) {
		Server = server;
		Config = config;
		Tables = new Table[config.tables];
		for (int i = 0; i < Tables.Length; i++) {
			Tables[i] = new Table(this, i, server.Config.seed);
			for (int k = 0; i < config.seated.Length && k < config.seated[i]; k++)
				SitBot(Tables[i], (server.Config.humanChair + 1 + k) % 4);
		}
	}

	public void Start() {
		Server.Listen(Config.port, OnPacket, OnClose);
	}

	public void Broadcast(ushort main, ushort sub, byte[] body) {
		foreach (User u in Users)
			u.Send(main, sub, body);
	}

	public void SetStatus(User u, byte status) {
		u.P.cbUserStatus = status;
		Broadcast(CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_USER_STATUS, u.Status());
	}

	void OnPacket(Conn conn, ushort main, ushort sub, byte[] body) {
		User u = conn.User;
		if (main == CmdStruct.MDM_GR_LOGON && sub == CmdStruct.SUB_GR_LOGON_USERID) {
			CMD_GR_LogonByUserID l = new CMD_GR_LogonByUserID();
			l.Init(body);
			Logon(conn, l);
			return;
		}
		if (u == null || u.Conn != conn)
			return;
		Table t = u.Seated ? Tables[u.P.wTableID] : null;
		if (main == CmdStruct.MDM_GR_USER && sub == CmdStruct.SUB_GR_USER_SIT_REQ) {
			CMD_GR_UserSitReq r = new CMD_GR_UserSitReq();
			r.Init(CmdStruct.PolishingStruct(body, CMD_GR_UserSitReq.Size));
			byte[] pass = CmdStruct.PolishingStruct(r.szTablePass, Math.Min((int)r.cbPassLen, 33));
			SitRequest(u, r.wTableID, r.wChairID, Utility.GetPlatfromEncodingString(pass));
		} else if ((main == CmdStruct.MDM_GR_USER && sub == CmdStruct.SUB_GR_USER_STANDUP)
			|| (main == CmdStruct.MDM_GF_FRAME && sub == CmdStruct.SUB_GF_LEFT_GAME)) {
			StandUp(u);
		} else if (main == CmdStruct.MDM_GR_USER && sub == CmdStruct.SUB_GR_USER_CHAT) {
			CMD_GR_UserChat c = new CMD_GR_UserChat();
			c.Init(CmdStruct.PolishingStruct(body, c.ToArray().Length));
			c.dwSendUserID = u.P.dwUserID;
			if (t != null)
				foreach (User s in t.Seats) s.Send(main, sub, c.ToArray());
		} else if (t == null) {
			return;
		} else if (main == CmdStruct.MDM_GF_FRAME && sub == CmdStruct.SUB_GF_GAME_OPTION) {
			t.SendScene(u);
		} else if (main == CmdStruct.MDM_GF_FRAME && sub == CmdStruct.SUB_GF_USER_READY) {
			if (t.Phase == GameConstants.GAME_SCENE_FREE && u.P.cbUserStatus == GameConstants.US_SIT) {
				SetStatus(u, GameConstants.US_READY);
				t.TryStart();
			}
		} else if (main == CmdStruct.MDM_GF_GAME) {
			Game(t, u, sub, body);
		}
	}

	void Game(Table t, User u, ushort sub, byte[] body) {
		if (sub == CmdStruct.SUB_C_OUT_CARD) {
			CMDXueLiu.CMD_C_OutCard o = new CMDXueLiu.CMD_C_OutCard();
			o.Init(body);
			t.OutCard(u, o.cbCardData);
		} else if (sub == CmdStruct.SUB_C_OPERATE_CARD) {
			CMDXueLiu.CMD_C_OperateCard o = new CMDXueLiu.CMD_C_OperateCard();
			o.Init(body);
			t.Operate(u, o.cbOperateCode, o.cbOperateCard);
		} else if (sub == CmdStruct.SUB_C_XUAN_SAN_ZHANG) {
			CMDXueLiu.CMD_C_XuanSanZhang x = new CMDXueLiu.CMD_C_XuanSanZhang();
			x.Init(body);
			t.XuanSanZhang(u, x.cbCardData);
		} else if (sub == CmdStruct.SUB_C_TRUSTEE) {
			CMDXueLiu.CMD_C_Trustee x = new CMDXueLiu.CMD_C_Trustee();
			x.Init(body);
			t.Trustee(u, x.bTrustee);
		}
	}

	static byte[] Error(int kind, int server, string text) {
		CMD_GR_LogonError e = new CMD_GR_LogonError();
		e.wKindID = (ushort)kind;
		e.wServerID = (ushort)server;
		e.szErrorDescribe = CmdStruct.GetBytes(text);
		return e.ToArray();
	}

	// Wrong password: an error text. Seated in another room: a redirect there. Otherwise the room's
	// users and logon finish with the user's seat (a reconnect when it is still seated here).
	void Logon(Conn conn, CMD_GR_LogonByUserID l) {
		User u = Server.Account(l.dwUserID, l.szPassWord);
		if (u == null) {
			conn.Send(CmdStruct.MDM_GR_LOGON, CmdStruct.SUB_GR_LOGON_ERROR, Error(0, 0, "帐号或密码错误，请重新登录"));
			return;
		}
		if (u.Room != null && u.Room != this && u.Seated) {
			RoomConfig r = u.Room.Config;
			conn.Send(CmdStruct.MDM_GR_LOGON, CmdStruct.SUB_GR_LOGON_ERROR, Error(r.kind, r.serverId, "您正在" + r.name + "中游戏，正在为您转入"));
			return;
		}
		if (u.Room != null && u.Room != this)
			u.Room.Leave(u);
		if (u.Conn != null && u.Conn != conn)
			u.Conn.Close();
		u.Conn = conn;
		u.Entered = false;
		conn.User = u;
		if (u.Room != this) {
			u.Room = this;
			Broadcast(CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_USER_COME, u.P.ToArray());
			Users.Add(u);
		}
		foreach (User o in Users)
			u.Send(CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_USER_COME, o.P.ToArray());
		u.Send(CmdStruct.MDM_GR_LOGON, CmdStruct.SUB_GR_LOGON_FINISH, u.P.ToArray());
		if (Config.level == 1) {
			List<byte> list = new List<byte>();
			foreach (Table t in Tables)
				list.AddRange(Info(t));
			u.Send(CmdStruct.MDM_GR_STATUS, CmdStruct.SUB_GR_TABLE_INFO, list.ToArray());
		}
		if (Config.type == 16 && !u.Seated)
			SitRequest(u, ushort.MaxValue, ushort.MaxValue, "");
	}

	// A user offline in a round keeps its seat (its table waits); otherwise it leaves the room.
	void OnClose(Conn conn) {
		User u = conn.User;
		if (u == null || u.Conn != conn)
			return;
		u.Conn = null;
		u.Entered = false;
		if (u.Seated && Tables[u.P.wTableID].Phase != GameConstants.GAME_SCENE_FREE)
			return;
		StandUp(u);
		Leave(u);
	}

	// An unseated user leaves the room (status 0).
	void Leave(User u) {
		Users.Remove(u);
		u.Room = null;
		u.P.cbUserStatus = GameConstants.US_NULL;
		Broadcast(CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_USER_STATUS, u.Status());
		u.P.cbUserStatus = GameConstants.US_FREE;
	}

	// 0xFFFF table = any free seat: the first empty table other than the last one, at the
	// configured chair. Otherwise the asked seat, with the tailor table's password.
	void SitRequest(User u, ushort table, ushort chair, string password) {
		string why = null;
		Table t = null;
		if (u.Seated) {
			why = "您已经在游戏桌上了";
		} else if (u.P.lScore < Config.limit) {
			why = "您的金币少于" + Config.limit + "，无法坐下";
		} else if (table >= Tables.Length) {
			foreach (Table x in Tables)
				if (t == null && x.People == 0 && x.Number != u.LastTable) t = x;
			chair = (ushort)Server.Config.humanChair;
			if (t == null)
				why = "没有空闲的桌子，请稍后再试";
		} else {
			t = Tables[table];
			string pw;
			if (chair >= 4 || t.Seats[chair] != null || t.Human != null)
				why = "桌子已满，请选择其他桌子";
			else if (Config.passwords.TryGetValue(table.ToString(), out pw) && pw != password)
				why = "桌子密码错误";
		}
		if (why != null) {
			u.Send(CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_SIT_FAILED, Error(0, 0, why));
			return;
		}
		Sit(u, t, chair);
		for (int c = 0; c < 4; c++)
			if (t.Seats[c] == null) SitBot(t, c);
		TableChanged(t);
	}

	void Sit(User u, Table t, int chair) {
		t.Seats[chair] = u;
		u.P.wTableID = (ushort)t.Number;
		u.P.wChairID = (ushort)chair;
		SetStatus(u, GameConstants.US_SIT);
	}

	// A bot: its id, name, gender, face and member order follow from room, table and chair.
	void SitBot(Table t, int chair) {
		int k = t.Number * 4 + chair;
		string[] names = Server.Config.botNames;
		uint id = (uint)(900000 + Config.serverId * 1000 + k);
		User b = new User(id, names.Length > 0 ? names[k % names.Length] : "玩家" + id, k % 2, k % 8 + 1, k % 3 == 0 ? 1 : 0, Server.Config.botScore);
		Users.Add(b);
		b.Room = this;
		Broadcast(CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_USER_COME, b.P.ToArray());
		Sit(b, t, chair);
	}

	/// <summary>The human stands up or leaves: the round is dropped and the bots leave with it.</summary>
	public void StandUp(User u) {
		if (!u.Seated)
			return;
		Table t = Tables[u.P.wTableID];
		t.Abort();
		foreach (User s in t.Seats) {
			if (s == null)
				continue;
			t.Seats[s.P.wChairID] = null;
			s.P.wTableID = s.P.wChairID = ushort.MaxValue;
			SetStatus(s, GameConstants.US_FREE);
			if (s.IsBot)
				Leave(s);
		}
		u.LastTable = t.Number;
		TableChanged(t);
	}

	static byte[] Info(Table t) {
		CMD_GR_TableInfo i = new CMD_GR_TableInfo();
		i.wTableID = (ushort)t.Number;
		i.wKindID = (ushort)t.Room.Config.kind;
		i.cbTableLock = (byte)(t.Room.Config.passwords.ContainsKey(t.Number.ToString()) ? 1 : 0);
		i.cbPlayStatus = (byte)(t.Phase != GameConstants.GAME_SCENE_FREE ? 1 : 0);
		i.cbPeopleCount = (byte)t.People;
		int free = t.Room.Server.Config.humanChair;
		i.wFreeChair = (ushort)(t.Seats[free] == null ? free : Array.IndexOf(t.Seats, null));
		return i.ToArray();
	}

	/// <summary>A tailor room tells its users of a table's change.</summary>
	public void TableChanged(Table t) {
		if (Config.level == 1)
			Broadcast(CmdStruct.MDM_GR_STATUS, CmdStruct.SUB_GR_TABLE_STATUS, Info(t));
	}
}
