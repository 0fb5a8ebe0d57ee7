/*
 * Turns a room button into an entry point. Start fills its sprites from the attached RoomVO, and a
 * click routes on serverType. For 2, it picks a random gold server of the room's kind and checks
 * the coin limit through RoomManager. It then reconnects the socket and sends the game-server
 * login. Otherwise it opens the tailor or match UI group. A one-shot network error handler reports
 * connection failures of that login.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomItemManager : MonoBehaviour {
	
	public RoomVO vo;
	public UISprite label;
	public UISprite title;
	
	/// <summary>
	/// Guards the gold-room path against repeated clicks while a login is already under way.
	/// </summary>
	private bool IsTouch;
	
	public bool tailor;
	public bool match;
	
	public int serverType;
	
	void Awake() {
		
	}
	
	// Use this for initialization
	void Start () {
		IsTouch = false;
		UIEventListener.Get(this.gameObject).onClick = OnSelfClick;
		// With no vo, the button keeps whatever sprites it was built with.
		if (vo != null) {
			label.spriteName = vo.label;
			// An empty or null title hides the title sprite instead of assigning a blank name.
			if (string.IsNullOrEmpty(vo.title)) {
				title.gameObject.SetActive(false);
			} else {
				title.spriteName = vo.title;
			}
		}	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnSelfClick(GameObject go) {	
		// Set before branching so that RoomManager's status and score handling follows this
		// button's server type.
		RoomManager.Instance.serverType = serverType;
		if (serverType == 2) {
			// Once a gold login has started, further clicks are ignored. Each ignored click starts
			// a 2 second Utility.Wait that then calls ResetTouchContral, so a later click can go
			// through.
			if (IsTouch) {
				StartCoroutine(Utility.Wait(2f,ResetTouchContral));
				return;
			}	
			IsTouch = true;
			Global.serverType = 2;
			Global.currentGameType = (GameType)vo.kindID;
			Debug.Log("dsdsafasf=" + Global.currentGameType);
			List<tagGameServer> list =   RoomManager.Instance.GetServers(GameServerType.Gold,vo.kindID);  //获得当前可用的房间列表
			if(list.Count == 0)
			{
				UIManage.Instance.ShowAlert("提示","未开启该类别房间",true,"确定",null);
				return;
			}
			// Random.Range with ints excludes the upper bound, so with 3 servers idx is 0, 1 or 2.
			int idx = Random.Range(0,list.Count);
			
			tagGameServer server = list[idx];
			// CheckEnterCoin shows its own prompts when coins fall short, so this only stops.
			if (!RoomManager.Instance.CheckEnterCoin(server.IEnterLimitScore)) {
				return;
			}
			
			SocketManage.Instance.CloseSoket();
			
			// Registered before connecting, so a failure of this connect reaches EventOnNetError,
			// which removes itself on its first call.
			EventDispatcher.addNetErrorEventHandler(EventOnNetError);
			
			Global.isTailor = false;
			
			UIManage.Instance.ShowLoading(30);
			
			// Room players from an earlier room are dropped unless a table change is in progress.
			if (DataManager.Instance != null && DataManager.Instance.RoomData != null && !Global.isChangeTable) {
				DataManager.Instance.RoomData.ClearPlayer();
			}
			
			SocketManage.Instance.Connect(Utility.Int2IP((int)server.dwServerAddr), server.wServerPort);
			Global.GameRoomIP = Utility.Int2IP((int)server.dwServerAddr);
			Global.GameRoomPort = server.wServerPort;
			SocketManage.Instance.SendData((ushort)201,(ushort)102,
				RoomManager.Instance.LoginGameServerData(vo.kindID), true);
		} else if (vo.tailor) {
			UIManage.Instance.ShowMainGroup(MainGroup.TailorGroup);
			Global.MainUIGroupState = Global.EnumMainUIGroupState.TailorGroup;
		} else if (vo.match) {
			Global.serverType = 4;
			Global.currentGameType = (GameType)vo.kindID;
			Global.isTailor = false;
			UIManage.Instance.ShowMainGroup(MainGroup.MatchGroup);
			Global.MainUIGroupState = Global.EnumMainUIGroupState.MatchGroup;
		}
	}
	
	/// <summary>
	/// Handles at most one error per registration. When Global.closeScoket is 1, the error is
	/// swallowed and the flag reset to 0, so no alert appears.
	/// </summary>
	private void EventOnNetError(SocketEvent netError) {
		UIManage.Instance.HideLoading();
		EventDispatcher.removeNetErrorEventHandler(EventOnNetError);
		if (Global.closeScoket == 1) {
			Global.closeScoket = 0;
			return;
		}
		switch (netError) {
		// A timeout also closes the socket. Close and failure events only alert.
		case SocketEvent.ErrorConnectTimeout:
			SocketManage.Instance.CloseSoket();
			UIManage.Instance.ShowAlert("提示",
				"连接超时，请稍后再试或联系客服",
				true,"确定",null);
			break;
		case SocketEvent.ErrorConnectClose:
		case SocketEvent.ConnectFailed:
			UIManage.Instance.ShowAlert("提示",
				"连接失败，请稍后再试或联系客服",
				true,"确定",null);
			break;
		default:
			break;
		}
	}
	
	private void ResetTouchContral() {
		IsTouch = false;
	}
}
