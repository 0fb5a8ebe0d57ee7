using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net;
using LitJson;

/// <summary>
/// The client's data: the account and the server lists from Resources/Config/Settings.json, my
/// user info (from the login server), the room's users and my table.
/// </summary>
public class DataManager {
	private static DataManager _instance;
	public static DataManager Instance {
		get {
			if (_instance == null) {
				_instance = new DataManager();
			}
			return _instance;
		}
	}

	public UserData UserData = new UserData();
	public RoomData RoomData = new RoomData();
	public GameData GameData = new GameData();
	/// <summary>Servers by kind id.</summary>
	public Dictionary<int, List<tagGameServer>> listGameServer = new Dictionary<int, List<tagGameServer>>();
	/// <summary>Game kinds by kind id.</summary>
	public Dictionary<int, tagGameKind> listGameKind = new Dictionary<int, tagGameKind>();
	/// <summary>Base address of face images: &lt;FaceUrl&gt;&lt;userID&gt;.jpg.</summary>
	public string FaceUrl;
	public string LoginServerIP;
	public ushort LoginServerPort;

	private DataManager() {
		TextAsset asset = Resources.Load("Config/Settings", typeof(TextAsset)) as TextAsset;
		JsonData settings = JsonMapper.ToObject(asset.text);
		UserData.userID = (uint)(int)settings["account"]["userID"];
		UserData.password = (string)settings["account"]["password"];
		LoginServerIP = (string)settings["loginServer"]["ip"];
		LoginServerPort = (ushort)(int)settings["loginServer"]["port"];
		FaceUrl = (string)settings["faceUrl"];
		JsonData kinds = settings["kinds"];
		for (int i = 0; i < kinds.Count; i++) {
			tagGameKind kind = new tagGameKind();
			kind.wKindID = (ushort)(int)kinds[i]["kindID"];
			kind.dwMaxVersion = (uint)(int)kinds[i]["maxVersion"];
			listGameKind[kind.wKindID] = kind;
		}
		JsonData servers = settings["servers"];
		for (int i = 0; i < servers.Count; i++) {
			JsonData s = servers[i];
			tagGameServer server = new tagGameServer();
			server.wKindID = (ushort)(int)s["kindID"];
			server.wServerID = (ushort)(int)s["serverID"];
			server.wServerType = (ushort)(int)s["type"];
			server.cbRoomLev = (byte)(int)s["lev"];
			server.szServerName = CmdStruct.GetBytes((string)s["name"]);
			server.dwServerAddr = BitConverter.ToUInt32(IPAddress.Parse((string)s["ip"]).GetAddressBytes(), 0);
			server.wServerPort = (ushort)(int)s["port"];
			server.IEnterLimitScore = (int)s["limit"];
			if (!listGameServer.ContainsKey(server.wKindID)) {
				listGameServer[server.wKindID] = new List<tagGameServer>();
			}
			listGameServer[server.wKindID].Add(server);
		}
	}

	/// <summary>
	/// Connects to the login server and asks for my user info; the reply fills UserData
	/// (dtp_user_accounts is non-empty once it has arrived).
	/// </summary>
	public void RequestUserInfo() {
		SocketManage.Instance.ConnectLoginServer();
		SendUtilsPlatform.SendGetUserInfo();
	}
}
