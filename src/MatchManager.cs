using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Match rooms from the lobby's MatchGroup, and the way back to the lobby's safe box.
/// </summary>
public class MatchManager : MonoBehaviour {
	private static MatchManager _instance;
	public static MatchManager Instance {
		get { return _instance; }
	}

	void Awake() {
		_instance = this;
	}

	/// <summary>
	/// Loads Main through Loading and shows the safe box once the lobby is there.
	/// </summary>
	public void LoadMainAndShowSafeBox() {
		Global.loadSceneName = "Main";
		Application.LoadLevel("Loading");
		StartCoroutine(ShowSafeBoxInMain());
	}

	private IEnumerator ShowSafeBoxInMain() {
		// A lobby still showing is the old one: wait for it to go, then for the new one.
		while (GameObject.Find("UI Root/Rooms") != null) {
			yield return null;
		}
		while (GameObject.Find("UI Root/Rooms") == null) {
			yield return null;
		}
		UIManage.Instance.ShowPanel("Prefabs/UI/SafeBox/SafeBox");
	}

	/// <summary>
	/// Connects to the first match server of the type (Match: type 4, MatchT: type 16) of the
	/// current game and logs on there.
	/// </summary>
	public void JoinMatch(GameServerType type) {
		List<tagGameServer> list = RoomManager.Instance.GetServers(type, (int)Global.currentGameType);
		if (list.Count == 0) {
			UIManage.Instance.ShowAlert("提示", "未开启该类别房间", true, "确定", null);
			return;
		}
		tagGameServer server = list[0];
		if (!RoomManager.Instance.CheckEnterCoin(server.IEnterLimitScore)) {
			return;
		}
		SocketManage.Instance.CloseSoket();
		EventDispatcher.addNetErrorEventHandler(EventOnNetError);
		RoomManager.Instance.serverType = server.wServerType;
		Global.serverType = server.wServerType;
		Global.currentGameType = (GameType)server.wKindID;
		Global.isTailor = false;
		UIManage.Instance.ShowLoading(30);
		DataManager.Instance.RoomData.ClearPlayer();
		SocketManage.Instance.Connect(Utility.Int2IP((int)server.dwServerAddr), server.wServerPort);
		SocketManage.Instance.SendData((ushort)201, (ushort)102,
			RoomManager.Instance.LoginGameServerData(server.wKindID), true);
	}

	/// <summary>
	/// One-shot: a failed connect hides the loading panel and alerts.
	/// </summary>
	private void EventOnNetError(SocketEvent netEvent) {
		EventDispatcher.removeNetErrorEventHandler(EventOnNetError);
		if (netEvent == SocketEvent.ConnectFailed || netEvent == SocketEvent.ErrorConnectTimeout) {
			UIManage.Instance.HideLoading();
			UIManage.Instance.ShowAlert("提示", "连接失败，请稍后再试或联系客服", true, "确定", null);
		}
	}
}
