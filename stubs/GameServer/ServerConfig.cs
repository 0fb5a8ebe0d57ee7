// Stand-in game server: its configuration, read from server.json with LitJson.
using System.Collections.Generic;
using System.IO;
using LitJson;

public class ServerConfig {
	public int loginPort = 8300;
	public int facePort = 8310;
	public int seed = 1;
	/// <summary>The chair the human takes on "any free seat".</summary>
	public int humanChair = 1;
	/// <summary>Multiplies every delay below (tests shrink it).</summary>
	public double scale = 1;
	/// <summary>The wall dice phase.</summary>
	public double diceSeconds = 4;
	/// <summary>How long the human may choose its three tiles before the server picks them (the client's own clock picks at 15).</summary>
	public double chooseSeconds = 17;
	/// <summary>The exchange direction dice phase.</summary>
	public double directionSeconds = 4;
	/// <summary>A bot's think time before its discard or win, and before bots get ready.</summary>
	public double botSeconds = 1.5;
	public long subsidyGold = 2000;
	public long botScore = 100000;
	public string[] botNames = new string[0];
	public AccountConfig[] accounts = new AccountConfig[0];
	public RoomConfig[] rooms = new RoomConfig[0];

	public static ServerConfig Load(string path) {
		return JsonMapper.ToObject<ServerConfig>(File.ReadAllText(path));
	}
}

public class AccountConfig {
	public long userId;
	public string password = "";
	public string name = "";
	public int gender;
	public int face = 1;
	public int member;
	public long score;
	public long bankGold;
}

public class RoomConfig {
	public string name = "";
	public int kind = 3001;
	public int serverId;
	public int port;
	/// <summary>2 gold/tailor, 4 match, 16 timed match (seats the user at logon).</summary>
	public int type = 2;
	/// <summary>0 gold, 1 tailor (table list, passwords).</summary>
	public int level;
	public long limit;
	public long cell = 1;
	public long tax;
	public int tables = 10;
	/// <summary>Bots already waiting at table i when the server starts.</summary>
	public int[] seated = new int[0];
	/// <summary>Table number (as text) to its password.</summary>
	public Dictionary<string, string> passwords = new Dictionary<string, string>();
}
