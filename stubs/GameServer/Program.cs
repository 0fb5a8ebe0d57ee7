// Stand-in game server: a console program standing in for the login server, the room servers and
// the game tables the client talks to. It listens on 127.0.0.1 only and computes every reply from
// its own state (server.json) and the client's messages.
//
// Start: dotnet run --project stubs/GameServer [-- --config <file>] [--scale <factor>]
//   --config  another server.json (default: the one beside the program)
//   --scale   multiplies every phase and bot delay (e.g. 0.05 for quick runs)
//
// Commands on standard input, for what only operators or other players cause:
//   sysmsg <type> <text>           system message to every room user (type bit 4096 or 16384 closes the room)
//   bugle <userId> <text>          a bugle message in that user's name to every room user
//   chat <userId> <text>           that seated user's chat to its table ("[i]" is quick phrase i)
//   gift <fromId> <toId> <giftId>  a gift (1001 rose, 1002 thumb, 1003 shoes, 1004 bomb) between two players at one table
//   score <userId> <delta>         changes a user's score and tells its room
//   bankrupt <userId>              bankruptcy notice to a user on its room connection
//   quit                           stops the server
using System;
using System.Globalization;
using System.IO;
using System.Threading;

public static class Program {
	public static void Main(string[] args) {
		string path = Path.Combine(AppContext.BaseDirectory, "server.json");
		double scale = -1;
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--config") path = args[i + 1];
			if (args[i] == "--scale") scale = double.Parse(args[i + 1], CultureInfo.InvariantCulture);
		}
		ServerConfig config = ServerConfig.Load(path);
		if (scale >= 0)
			config.scale = scale;
		GameServer server = new GameServer(config);
		server.Start();
		Console.WriteLine("stand-in game server on 127.0.0.1: login " + config.loginPort + ", faces " + config.facePort);
		foreach (RoomConfig r in config.rooms)
			Console.WriteLine("  room " + r.serverId + " " + r.name + ": port " + r.port + ", type " + r.type + ", level " + r.level);
		Console.WriteLine("commands: sysmsg <type> <text> | bugle <userId> <text> | chat <userId> <text> | gift <fromId> <toId> <giftId> | score <userId> <delta> | bankrupt <userId> | quit");
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			string said = server.Command(line);
			if (said.Length > 0)
				Console.WriteLine(said);
		}
		// With no console left (input closed), the server keeps running until it is stopped.
		if (line == null)
			Thread.Sleep(Timeout.Infinite);
		server.Stop();
	}
}
