// Stand-in game server: the whole server in one object (login server, rooms, face images,
// operator commands), startable in-process by tests with Start()/Stop().
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer {
	public readonly ServerConfig Config;
	/// <summary>Every handler, tick and command runs under this lock.</summary>
	public readonly object Sync = new object();
	public readonly List<Room> Rooms = new List<Room>();
	readonly Dictionary<uint, User> accounts = new Dictionary<uint, User>();
	readonly List<Conn> conns = new List<Conn>();
	readonly List<TcpListener> listeners = new List<TcpListener>();
	readonly Stopwatch clock = Stopwatch.StartNew();
	HttpListener faces;
	volatile bool running;

	public double Now { get { return clock.Elapsed.TotalSeconds; } }

	public GameServer(ServerConfig config) {
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		Config = config;
		foreach (AccountConfig a in config.accounts) {
			User u = new User((uint)a.userId, a.name, a.gender, a.face, a.member, a.score);
			u.Account = a;
			accounts[u.P.dwUserID] = u;
		}
		foreach (RoomConfig r in config.rooms)
			Rooms.Add(new Room(this, r));
	}

	/// <summary>Opens the login port, the room ports and the face address, and starts the table clock.</summary>
	public void Start() {
		running = true;
		Listen(Config.loginPort, OnLogin, c => { });
		foreach (Room r in Rooms)
			r.Start();
		faces = new HttpListener();
		faces.Prefixes.Add("http://127.0.0.1:" + Config.facePort + "/");
		faces.Start();
		Background(ServeFaces);
		Background(() => {
			while (running) {
				lock (Sync)
					foreach (Room r in Rooms)
						foreach (Table t in r.Tables) {
							try {
								t.Tick();
							} catch (Exception e) {
								Console.WriteLine("error in table tick: " + e.Message);
							}
						}
				Thread.Sleep(20);
			}
		});
	}

	public void Stop() {
		running = false;
		lock (Sync) {
			foreach (TcpListener l in listeners) l.Stop();
			foreach (Conn c in conns) c.Close();
		}
		faces.Close();
	}

	static void Background(ThreadStart run) {
		Thread t = new Thread(run);
		t.IsBackground = true;
		t.Start();
	}

	public void Listen(int port, Action<Conn, ushort, ushort, byte[]> onPacket, Action<Conn> onClose) {
		TcpListener l = new TcpListener(IPAddress.Loopback, port);
		l.Start();
		listeners.Add(l);
		Background(() => {
			try {
				while (true) {
					TcpClient c = l.AcceptTcpClient();
					lock (Sync)
						conns.Add(new Conn(c, Sync, onPacket, onClose));
				}
			} catch (Exception) {
			}
		});
	}

	/// <summary>The account with that id whose password's MD5 is md5, or null.</summary>
	public User Account(uint id, string md5) {
		User u;
		if (!accounts.TryGetValue(id, out u) || !string.Equals(MD5Tool.Encrypt(u.Account.password), md5, StringComparison.OrdinalIgnoreCase))
			return null;
		return u;
	}

	/// <summary>An account, or a bot now in a room.</summary>
	public User Find(uint id) {
		User u;
		if (accounts.TryGetValue(id, out u))
			return u;
		foreach (Room r in Rooms)
			foreach (User b in r.Users)
				if (b.P.dwUserID == id) return b;
		return null;
	}

	// Login server: user info, subsidy info, subsidy claim (once a day).
	void OnLogin(Conn conn, ushort main, ushort sub, byte[] body) {
		if (main != CmdStruct.MDM_GP_USER)
			return;
		if (sub == CmdStruct.SUB_GP_GET_USER_INFO) {
			CMD_GP_GetUserInfo g = new CMD_GP_GetUserInfo();
			g.Init(body);
			User u = Account(g.dwUserID, g.szPassWord);
			if (u == null) {
				Console.WriteLine("login: wrong user or password for " + g.dwUserID);
				conn.Close();
				return;
			}
			CMD_GP_UserInfo i = new CMD_GP_UserInfo();
			i.dwUserID = u.P.dwUserID;
			i.cbGender = u.P.cbGender;
			i.lScore = u.P.lScore;
			i.lBankGold = u.Account.bankGold;
			i.szAccounts = u.P.szName;
			conn.Send(main, CmdStruct.SUB_GP_USER_INFO, i.ToArray());
			return;
		}
		CMD_GP_LowPro_Req r = new CMD_GP_LowPro_Req();
		r.Init(body);
		User a;
		if (!accounts.TryGetValue(r.dwUserID, out a))
			return;
		if (sub == CmdStruct.SUB_GP_GET_LOWPRO_INFO) {
			conn.Send(main, CmdStruct.SUB_GP_LOWPRO_INFO, LowPro(a));
		} else if (sub == CmdStruct.SUB_GP_GET_LOWPRO) {
			CMD_GP_LowPro_Return ret = new CMD_GP_LowPro_Return();
			if (a.SubsidyDay == DateTime.Today) {
				ret.cbReturnValue = 1;
				ret.szDescribeString = CmdStruct.GetBytes("今天的低保已经领过了，请明天再来");
			} else {
				a.SubsidyDay = DateTime.Today;
				a.P.lScore += Config.subsidyGold;
				ret.szDescribeString = CmdStruct.GetBytes("领取成功，获得" + Config.subsidyGold + "金币");
			}
			conn.Send(main, CmdStruct.SUB_GP_LOWPRO_RETURN, ret.ToArray());
		}
	}

	// The subsidy and, once claimed today, the seconds until it can be claimed again.
	byte[] LowPro(User u) {
		CMD_GP_LowPro_Info i = new CMD_GP_LowPro_Info();
		i.lGold = Config.subsidyGold;
		i.ITime = u.SubsidyDay == DateTime.Today ? (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds : 0;
		return i.ToArray();
	}

	// Faces above 6 are downloaded: a blank image for every such user.
	void ServeFaces() {
		byte[] image = BlankImage();
		while (true) {
			HttpListenerContext ctx;
			try {
				ctx = faces.GetContext();
			} catch (Exception) {
				return;
			}
			string path = ctx.Request.Url.AbsolutePath;
			uint id;
			User u = null;
			if (path.StartsWith("/face/") && path.EndsWith(".jpg") && uint.TryParse(path.Substring(6, path.Length - 10), out id))
				lock (Sync)
					u = Find(id);
			// The client may be gone, or the server stopped, before the answer is written.
			try {
				if (u != null && u.P.wFaceID > 6) {
					ctx.Response.ContentType = "image/png";
					ctx.Response.OutputStream.Write(image, 0, image.Length);
				} else {
					ctx.Response.StatusCode = 404;
				}
				ctx.Response.Close();
			} catch (Exception) {
			}
		}
	}

	// A 1x1 white PNG: signature, header, one compressed row, end.
	static byte[] BlankImage() {
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
		Chunk(png, "IHDR", new byte[] { 0, 0, 0, 1, 0, 0, 0, 1, 8, 2, 0, 0, 0 });
		MemoryStream z = new MemoryStream();
		using (ZLibStream d = new ZLibStream(z, CompressionLevel.Optimal, true))
			d.Write(new byte[] { 0, 255, 255, 255 }, 0, 4);
		Chunk(png, "IDAT", z.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void Chunk(MemoryStream png, string type, byte[] data) {
		byte[] td = new byte[4 + data.Length];
		Encoding.ASCII.GetBytes(type).CopyTo(td, 0);
		data.CopyTo(td, 4);
		uint crc = 0xFFFFFFFF;
		foreach (byte b in td) {
			crc ^= b;
			for (int k = 0; k < 8; k++)
				crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
		}
		BigEndian(png, (uint)data.Length);
		png.Write(td, 0, td.Length);
		BigEndian(png, ~crc);
	}

	static void BigEndian(MemoryStream s, uint v) {
		s.Write(new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
	}

	/// <summary>One operator command (see Program); returns what happened.</summary>
	public string Command(string line) {
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return "";
		lock (Sync) {
			try {
				return Run(w);
			} catch (Exception) {
				return "usage: sysmsg <type> <text> | bugle <userId> <text> | chat <userId> <text> | gift <fromId> <toId> <giftId> | score <userId> <delta> | bankrupt <userId> | quit";
			}
		}
	}

	string Run(string[] w) {
		if (Array.IndexOf(new[] { "sysmsg", "bugle", "chat", "gift", "score", "bankrupt" }, w[0]) < 0)
			return "unknown command " + w[0];
		if (w[0] == "sysmsg") {
			CMD_GR_Message m = new CMD_GR_Message();
			m.wMessageType = ushort.Parse(w[1]);
			m.szContent = CmdStruct.GetBytes(string.Join(" ", w, 2, w.Length - 2));
			foreach (Room r in Rooms)
				r.Broadcast(CmdStruct.MDM_GR_SYSTEM, CmdStruct.SUB_GR_SYSTEM_MESSAGE, m.ToArray());
			return "system message sent";
		}
		User u = Find(uint.Parse(w[1]));
		if (u == null)
			return "no user " + w[1];
		if (w[0] == "bugle") {
			CMD_GF_BugleProperty b = new CMD_GF_BugleProperty();
			b.szUserName = u.P.szName;
			b.szContext = CmdStruct.GetBytes(string.Join(" ", w, 2, w.Length - 2));
			foreach (Room r in Rooms)
				r.Broadcast(CmdStruct.MDM_GF_FRAME, CmdStruct.SUB_GF_BUGLE, b.ToArray());
			return "bugle sent";
		}
		if (w[0] == "chat") {
			if (!u.Seated)
				return u.Name + " is at no table";
			CMD_GR_UserChat c = new CMD_GR_UserChat();
			c.dwSendUserID = u.P.dwUserID;
			c.szChatMessage = CmdStruct.GetBytes(string.Join(" ", w, 2, w.Length - 2));
			foreach (User s in u.Room.Tables[u.P.wTableID].Seats)
				s.Send(CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_USER_CHAT, c.ToArray());
			return "chat sent";
		}
		if (w[0] == "gift") {
			User to = Find(uint.Parse(w[2]));
			CMD_GF_GiftNotify g = new CMD_GF_GiftNotify();
			g.dwSendUserID = u.P.dwUserID;
			g.dwRcvUserID = uint.Parse(w[2]);
			g.wGiftID = ushort.Parse(w[3]);
			bool ok = to != null && u.Seated && u.Room == to.Room && u.P.wTableID == to.P.wTableID;
			g.bSuccess = (byte)(ok ? 1 : 0);
			if (!ok) {
				u.Send(CmdStruct.MDM_GF_FRAME, CmdStruct.SUB_GF_GIFT_NOTIFY, g.ToArray());
				return "not at one table: the sender is told the gift failed";
			}
			foreach (User s in u.Room.Tables[u.P.wTableID].Seats)
				s.Send(CmdStruct.MDM_GF_FRAME, CmdStruct.SUB_GF_GIFT_NOTIFY, g.ToArray());
			return "gift sent";
		}
		if (w[0] == "score") {
			u.P.lScore += long.Parse(w[2]);
			if (u.Room != null)
				u.Room.Broadcast(CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_USER_SCORE, u.Score());
			return u.Name + " now has " + u.P.lScore;
		}
		// bankrupt
		if (u.Room == null || u.Conn == null)
			return u.Name + " is in no room";
		u.Send(CmdStruct.MDM_GP_USER, CmdStruct.SUB_GP_LOWPRO_INFO, LowPro(u));
		return "bankruptcy notice sent";
	}
}
