using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as users run it, for one test: a fresh stand-in server on free loopback ports, the client's
/// settings pointed at them, the game's static state cleared, and Scenes/Start.json loaded.
/// </summary>
public sealed class Game : IDisposable
{
	public static readonly string Repo = FindRepo();
	public readonly GameServer Server;
	public readonly ServerConfig Config;
	readonly string root;

	/// <param name="configure">Changes to the server's configuration before it starts.</param>
	/// <param name="account">The account the client logs on with.</param>
	/// <param name="lobby">Load Start and wait for the lobby.</param>
	public Game(Action<ServerConfig> configure = null, int account = 1001, bool lobby = true)
	{
		ResetStatics();
		EngineHost.Reset();
		root = Path.Combine(Path.GetTempPath(), "xueliu-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(root, "Resources", "Config"));
		Directory.CreateSymbolicLink(Path.Combine(root, "Scenes"), Path.Combine(Repo, "Scenes"));
		Directory.CreateSymbolicLink(Path.Combine(root, "Resources", "Prefabs"), Path.Combine(Repo, "Resources", "Prefabs"));
		Config = ServerConfig.Load(Path.Combine(Repo, "stubs", "GameServer", "server.json"));
		Config.scale = 0.02;
		JsonData settings = JsonMapper.ToObject(File.ReadAllText(Path.Combine(Repo, "Resources", "Config", "Settings.json")));
		settings["account"]["userID"] = account;
		Config.loginPort = FreePort();
		settings["loginServer"]["port"] = Config.loginPort;
		Config.facePort = FreePort();
		settings["faceUrl"] = "http://127.0.0.1:" + Config.facePort + "/face/";
		for (int i = 0; i < settings["servers"].Count; i++) {
			RoomConfig room = Array.Find(Config.rooms, r => r.port == (int)settings["servers"][i]["port"]);
			room.port = FreePort();
			settings["servers"][i]["port"] = room.port;
		}
		File.WriteAllText(Path.Combine(root, "Resources", "Config", "Settings.json"), settings.ToJson());
		if (configure != null) {
			configure(Config);
		}
		Server = new GameServer(Config);
		Server.Start();
		EngineHost.Root = root;
		EngineHost.DataPath = Path.Combine(root, "data");
		if (lobby) {
			EngineHost.LoadScene("Start");
			Assert.True(RunUntil(() => Find("UI Root/Rooms") != null), "the lobby did not open");
			Run(0.5);
		}
	}

	/// <summary>Runs frames of 0.1 s game time until the condition holds; false after the real-time limit.</summary>
	public bool RunUntil(Func<bool> condition, double seconds = 15)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!condition()) {
			if (DateTime.Now > end) {
				return false;
			}
			EngineHost.Frame(0.1f);
			Thread.Sleep(2);
		}
		return true;
	}

	/// <summary>Runs frames for that much game time.</summary>
	public void Run(double gameSeconds)
	{
		for (double t = 0; t < gameSeconds; t += 0.1) {
			EngineHost.Frame(0.1f);
			Thread.Sleep(2);
		}
	}

	public static GameObject Find(string path)
	{
		return GameObject.Find(path);
	}

	public static void Click(string path)
	{
		Assert.True(EngineHost.Click(path), "no active object " + path);
	}

	/// <summary>Text of the label on the active object at that path.</summary>
	public static string Text(string path)
	{
		GameObject go = Find(path);
		Assert.True(go != null, "no active object " + path);
		return go.GetComponent<UILabel>().text;
	}

	/// <summary>From the lobby: the XueLiu gold room tile, until the table scene has started.</summary>
	public void EnterTable()
	{
		Click("UI Root/Rooms/XueLiu");
		Assert.True(RunUntil(() => xueliuManager.Instance != null && Find("UI Root/GameUI/Player1") != null), "the table did not open");
	}

	public void Dispose()
	{
		Server.Stop();
		EngineHost.Reset();
		try {
			Directory.Delete(root, true);
		} catch (IOException) {
		}
	}

	static int nextPort = 20000 + Environment.ProcessId % 400 * 25;

	/// <summary>A free port below the range the system hands out for outgoing connections.</summary>
	static int FreePort()
	{
		while (true) {
			int port = nextPort++;
			try {
				TcpListener l = new TcpListener(IPAddress.Loopback, port);
				l.Start();
				l.Stop();
				return port;
			} catch (SocketException) {
			}
		}
	}

	static Dictionary<FieldInfo, object> firstValues;

	/// <summary>Every static field of the game back to its first value, as in a new process.</summary>
	static void ResetStatics()
	{
		if (firstValues == null) {
			firstValues = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(xueliuManager).Assembly.GetTypes()) {
				if (t.IsGenericTypeDefinition) {
					continue;
				}
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsLiteral && !f.IsInitOnly) {
						firstValues[f] = f.GetValue(null);
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> pair in firstValues) {
			Array array = pair.Value as Array;
			pair.Key.SetValue(null, array != null ? array.Clone() : pair.Value);
		}
	}

	static string FindRepo()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Scenes", "Start.json"))) {
			dir = Path.GetDirectoryName(dir);
		}
		return dir;
	}
}
