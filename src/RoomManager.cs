/*
 * Holds the room-level session logic. It listens to dispatcher events for logon, sitting, user
 * arrival, status, score and system messages, and keeps RoomData and GameData in step with them.
 * When the local user is seated, it copies that table's players into GameData, records chair and
 * table, and loads the matching xueliu scene. Status updates arriving before a table manager
 * exists are queued and replayed from Update. It also builds the game-server login packet, filters
 * the server list by room type, and checks the entry coin limit, falling back to the safe box or
 * the login server's low-pro flow.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RoomManager : MonoBehaviour {
	private static RoomManager _instance;
	public static RoomManager Instance {
		get { return _instance; }
	}

	public int serverType;
	/// <summary>
	/// Target of GotoFreeRoom; when null, that method only shows an alert.
	/// </summary>
	public tagGameServer FreeRoomServer;
	/// <summary>
	/// Kept so that getLowProInfo can show the limit checked by the last CheckEnterCoin call.
	/// </summary>
	private long Limitcoin;
	
	void Awake()
	{
		// Only the first instance becomes Instance; later ones are not reachable through it.
		if (_instance == null)
			_instance = this;
	}

	void Start () {
		Log.Debug("Room Manager Start");
		// Each handler added here is removed in OnDestroy, so the two lists must stay paired.
		EventDispatcher.addUserSitFailedEventHandler(UserSitFailed);
		EventDispatcher.addUserStatusEventHandler(UserStatusEvent);
		EventDispatcher.addUserComeEventHandler(UserComeEvent);
		EventDispatcher.addUserLogonFinishEventHandler(UserLogonFinish);
		EventDispatcher.addUserLogonErrorEventHandler(UserLogonError);
		EventDispatcher.addSystemMessageEventHandler(SystemMessage);
		EventDispatcher.addUserScoreEventHandler(UserScore);
	}
	
	void Update () {
		// Drains at most one queued status per frame.
		HandleUserStatusQueue();
	}
	
	void OnDestroy() {
		m_UserStatusQueue.Clear();
		EventDispatcher.removeUserSitFailedEventHandler(UserSitFailed);
		EventDispatcher.removeUserStatusEventHandler(UserStatusEvent);
		
		EventDispatcher.removeUserComeEventHandler(UserComeEvent);
		EventDispatcher.removeUserLogonFinishEventHandler(UserLogonFinish);
		EventDispatcher.removeUserLogonErrorEventHandler(UserLogonError);
		EventDispatcher.removeSystemMessageEventHandler(SystemMessage);
		EventDispatcher.removeUserScoreEventHandler(UserScore);
	}
	
	/// <summary>
	/// Filled by UserStatusEvent while neither xueliuManager nor xueliuMatchManager exists, and
	/// cleared on destroy.
	/// </summary>
	private Queue<CMD_GR_UserStatus> m_UserStatusQueue = new Queue<CMD_GR_UserStatus>();
	private static readonly object m_locker_UserStatusQueue = new object();
	/// <summary>
	/// Status updates queued before a game scene exists are replayed one per frame, once a table
	/// manager is present.
	/// </summary>
	private void HandleUserStatusQueue(){
		lock (m_locker_UserStatusQueue) {
			if (m_UserStatusQueue != null && m_UserStatusQueue.Count > 0 && (xueliuManager.Instance != null || xueliuMatchManager.Instance != null)) {
				CMD_GR_UserStatus userStatus = m_UserStatusQueue.Dequeue();
				EventDispatcher.EventRoomUserStatus(userStatus);
			}
		}
	}
	
	/// <summary>
	/// Parses the sit-failure payload as a CMD_GR_LogonError, closes the socket and shows its
	/// description decoded by GetPlatfromEncodingString.
	/// </summary>
	private void UserSitFailed(byte[] data) {
		CMD_GR_LogonError error = new CMD_GR_LogonError();
		error.Init(data);
		UIManage.Instance.HideLoading();
		SocketManage.Instance.CloseSoket();
		UIManage.Instance.ShowAlert(string.Empty,
			Utility.GetPlatfromEncodingString(error.szErrorDescribe),
			true, "确定", null);
	}
	
	/// <summary>
	/// Replaces any stored entry with the same user ID, so a re-sent user record leaves one player
	/// per ID.
	/// </summary>
	private void UserComeEvent(GamePlayer player) {
		RoomData data = DataManager.Instance.RoomData;
		
		GamePlayer preUser = data.GetPlayer(player.dwUserID);
		
		if (preUser != null) {
			data.RemovePlayer(player.dwUserID);
		}
		
		data.AddPlayer(player);
	}
	
	/// <summary>
	/// Statuses for users not in RoomData are ignored. Others update the stored player, may seat
	/// the local user and load a scene, and are queued if no table manager exists yet.
	/// </summary>
	private void UserStatusEvent(CMD_GR_UserStatus userStatus) {
		Log.Debug("RoomManager-用户状态：dwUserID=" + userStatus.dwUserID
			+ ",cbUserStatus=" + userStatus.cbUserStatus
			+ ",wChairID = " + userStatus.wChairID
			+ ",wTableID=" + userStatus.wTableID);
		
		RoomData data = DataManager.Instance.RoomData;
		GamePlayer player = data.GetPlayer(userStatus.dwUserID);
		if (player == null) {
			return;
		}
		
		// Status 0 removes the player and skips all the seating logic below.
		if (userStatus.cbUserStatus == 0) {
			data.RemovePlayer(userStatus.dwUserID);
		} else {
			player.cbUserStatus = userStatus.cbUserStatus;
			player.wChairID = userStatus.wChairID;
			player.wTableID = userStatus.wTableID;
			data.SetPlayer(userStatus.dwUserID,player);
			
			GameData gameData = DataManager.Instance.GameData;
			
			// Every nonzero status is forwarded here after the player record is updated.
			EventXueliuDisaptcher.TableUser(userStatus);		
			
			// The local user reaching status 2 on a server type other than 4 or 16 is handled by
			// this branch, for example the gold type 2 set by RoomItemManager.
			if (userStatus.cbUserStatus == 2
				&& userStatus.dwUserID == DataManager.Instance.UserData.userID
				&& serverType != 4 && serverType != 16) {
				if (Global.isTailor && SRRoomManager.Instance != null) {
					SRRoomManager.Instance.loadContral = 1;
				}
				UIManage.Instance.HideLoading();
				
				gameData.ClearPlayer();
				
				Dictionary<uint, GamePlayer> players = data.GetRoomPlayers();
				List<uint> keys = new List<uint>(players.Keys);
				// Iterates a copy of the keys. Only players on the status's table are cloned into
				// GameData. For example, status table 3 with room players on tables 3, 3 and 7
				// adds two.
				foreach (uint key in keys) {
					GamePlayer player1 = players[key];
					if (player1.wTableID == userStatus.wTableID) {
						gameData.AddPlayer(player1.Clone());
					}
				}
				
				gameData.meChairID = userStatus.wChairID;
				gameData.meTableID = userStatus.wTableID;
				
				DataManager.Instance.UserData.chairID = userStatus.wChairID;
				DataManager.Instance.UserData.TableID = userStatus.wTableID;
				
				// Only XueLiu acts. It loads the Loading scene with xueliu as the target unless
				// xueliuManager already exists; other kinds only get the seat data above.
				switch (Global.currentGameType) {
				case GameType.NONE:
					break;
				case GameType.SDR5A: //斗地主(摔倒)
				case GameType.SDR3A: 
					break;
				case GameType.SDRSDZ: 
					break;
				case GameType.SDRSBG: 
					break;
				case GameType.LordLand: //斗地主(连打)
					break;
				case GameType.XueLiu:				
					if (xueliuManager.Instance == null) {
						Global.lastSceneName = "Main";
						Global.loadSceneName = "xueliu";
						Application.LoadLevel("Loading");
					}
					break;
				default:	
					break;
				}			
			} 		
			
			// Server type 16 handles statuses 2, 3 and 5 of the local user with the same table
			// copy, but targets the xueliuMatch scene.
			if (userStatus.cbUserStatus == 2 || userStatus.cbUserStatus == 3 || userStatus.cbUserStatus == 5)
			{
				if (userStatus.dwUserID == DataManager.Instance.UserData.userID && serverType == 16) {
					XueLiuGlobal.XueLiuServerType = serverType;
					Debug.Log ("计时赛准备完成");
					//比赛准备完成
					
					gameData.ClearPlayer();
					
					UIManage.Instance.HideLoading();
					
					Dictionary<uint, GamePlayer> players = data.GetRoomPlayers();
					List<uint> keys = new List<uint>(players.Keys);
					foreach (uint key in keys) {
						GamePlayer player1 = players[key];
						if (player1.wTableID == userStatus.wTableID) {
							gameData.AddPlayer(player1.Clone());
						}
					}
					
					gameData.meChairID = userStatus.wChairID;
					gameData.meTableID = userStatus.wTableID;	

					DataManager.Instance.UserData.chairID = userStatus.wChairID;
					DataManager.Instance.UserData.TableID = userStatus.wTableID;
					
					switch (Global.currentGameType) {
					case GameType.NONE:
						break;
					case GameType.SDR5A: //斗地主(摔倒)
					case GameType.SDR3A: 
						break;
					case GameType.SDRSDZ: 
						break;
					case GameType.SDRSBG: 
						break;
					case GameType.LordLand: //斗地主(连打)
						break;
					case GameType.XueLiu:	
						if (xueliuMatchManager.Instance == null) {
							
							Log.Debug ("*************切换游戏场景********************");
							Debug.Log ("血流计时赛准备完成");
							Global.lastSceneName = "Main";
							Global.loadSceneName = "xueliuMatch";
							Application.LoadLevel("Loading");
						}
						break;
					default:	
						break;
					}
				}
			}		
			
			// Server type 4 reacts only to status 2 of the local user, also targeting xueliuMatch
			// unless xueliuMatchManager exists.
			if (userStatus.cbUserStatus == 2 && userStatus.dwUserID == DataManager.Instance.UserData.userID && serverType == 4){
				
				//case比赛时
				XueLiuGlobal.XueLiuServerType = serverType;
				
				Debug.Log ("定时赛比赛准备完成");
				
				gameData.ClearPlayer();
				
				UIManage.Instance.HideLoading();
				
				Dictionary<uint, GamePlayer> players = data.GetRoomPlayers();
				List<uint> keys = new List<uint>(players.Keys);
				foreach (uint key in keys) {
					GamePlayer player1 = players[key];
					if (player1.wTableID == userStatus.wTableID) {
						gameData.AddPlayer(player1.Clone());
					}
				}
				
				gameData.meChairID = userStatus.wChairID;
				gameData.meTableID = userStatus.wTableID;
				
				DataManager.Instance.UserData.chairID = userStatus.wChairID;
				DataManager.Instance.UserData.TableID = userStatus.wTableID;

				switch (Global.currentGameType) {
				case GameType.NONE:
					break;
				case GameType.SDR5A: //斗地主(摔倒)
				case GameType.SDR3A: 
					break;
				case GameType.SDRSDZ: 
					break;
				case GameType.SDRSBG: 
					break;
				case GameType.LordLand: //斗地主(连打)
					break;
				case GameType.XueLiu:	
					if (serverType == 4 && xueliuMatchManager.Instance == null) {
						
						Log.Debug ("*************切换游戏场景********************");
						Global.lastSceneName = "Main";
						Global.loadSceneName = "xueliuMatch";
						Application.LoadLevel("Loading");
					}
					break;
				default:	
					break;
				}
			}
			
			// Because the queue is drained only while a table manager exists, a status is queued
			// only while neither manager is present.
			if (xueliuManager.Instance == null && xueliuMatchManager.Instance == null) {
				lock (m_locker_UserStatusQueue) {
					m_UserStatusQueue.Enqueue(userStatus);
				}
			}
		}		
	}
	
	IEnumerator RunGame () {
		if (DataManager.Instance.GameData.playersByChairID.Count < 3) {
			yield return new WaitForSeconds(1);
		}
	}
	
	/// <summary>
	/// A logon error carrying both a kind ID and a server ID above 0 is taken as a redirect. The
	/// matching server is reconnected and logged into; otherwise the error text is shown.
	/// </summary>
	private void UserLogonError(CMD_GR_LogonError logonError) {
		
		if (logonError.wKindID > 0  &&  logonError.wServerID > 0)//成功
		{
			UIManage.Instance.HideLoading();
			Dictionary<int,List<tagGameServer>> listGameServer = DataManager.Instance.listGameServer;
			// The kind must be a key of listGameServer, since the dictionary indexer throws
			// otherwise. If no server ID matches, nothing is sent and the loading view is already
			// hidden.
			List<tagGameServer> serverList = listGameServer[logonError.wKindID];
			foreach (tagGameServer server in serverList) {
				if (server.wServerID == logonError.wServerID) {
					SocketManage.Instance.CloseSoket();
					SocketManage.Instance.Connect(Utility.Int2IP((int)server.dwServerAddr), server.wServerPort);
					Instance.serverType = server.wServerType;
					Global.serverType = server.wServerType;
					Global.currentGameType = (GameType)server.wKindID;
					// cbRoomLev 1 is the level GetServers treats as tailor. This method only ever
					// sets isTailor, never clears it.
					if(server.cbRoomLev == 1){
						Global.isTailor = true;
					}
					// Type 4 servers also switch the main UI to the match group before login.
					if(server.wServerType == 4){
						UIManage.Instance.ShowMainGroup(MainGroup.MatchGroup);
						Global.MainUIGroupState = Global.EnumMainUIGroupState.MatchGroup;
					}
					SocketManage.Instance.SendData((ushort)201,(ushort)102,
						LoginGameServerData(server.wKindID), true);
					break;
				}
			}
		}
		else
		{
			// Any other logon error is decoded, logged and shown as an alert.
			String message = Utility.GetPlatfromEncodingString(logonError.szErrorDescribe);
			Log.Debug(message);

			UIManage.Instance.ShowAlert("提示",message,true,"确定",null);
			UIManage.Instance.HideLoading();
		}
	}
	
	/// <summary>
	/// Updates the score of the scored user in RoomData. For the local user it also stores
	/// gameScore, checks it against Global.EnterLimitScore from CheckEnterCoin, and on type 4
	/// servers refreshes the round counters.
	/// </summary>
	private void UserScore(byte[] data) {
		data = CmdStruct.PolishingStruct(data, CMD_GR_UserScore.Size);
		CMD_GR_UserScore userScore = new CMD_GR_UserScore();
		userScore.Init(data);
		
		Log.Debug("游戏分数：" + userScore.UserScore.lScore);
		if (userScore.dwUserID == DataManager.Instance.UserData.userID) {
			DataManager.Instance.UserData.gameScore = userScore.UserScore.lScore;
			// Example with limit 1000 and score 600: bank 300 gives 900, so the low-pro request
			// via the login server follows; bank 500 gives 1100, so the safe-box prompt appears.
			if (userScore.UserScore.lScore < Global.EnterLimitScore) {
				if (userScore.UserScore.lScore + DataManager.Instance.UserData.BankGold < Global.EnterLimitScore) {
					SocketManage.Instance.CloseSoket();
					SocketManage.Instance.ConnectLoginServer();
					SendUtilsPlatform.SendGetLowPorInfo();
				} else {
					UIManage.Instance.ShowMessageBox("提示","现金不够了,是否去保险箱取？",
						LoadMainAndShowSafeBox, ExitGame);
				}
			}

			if(serverType == 4){
				winRound = userScore.UserScore.lWinCount;
				// Total rounds are wins plus losses plus draws, for example 5 + 3 + 2 = 10.
				totalRound = userScore.UserScore.lWinCount + userScore.UserScore.lLostCount + userScore.UserScore.lDrawCount;
			}
		}
		
		RoomData roomData = DataManager.Instance.RoomData;
		// Score updates with no room data or an unknown user change nothing further.
		if (roomData == null) {
			return;
		}
		GamePlayer player = roomData.GetPlayer(userScore.dwUserID);
		if (player == null) {
			return;
		}
		player.lScore = userScore.UserScore.lScore;
	}

	/// <summary>
	/// Round counters exposed for type 4 servers; set here from UserScore and UserLogonFinish.
	/// </summary>
	private int totalRound;
	public int TotleRound {
		set{totalRound = value;}
		get{return totalRound;}
	}

	private int winRound;
	public int WinRound {
		set{winRound = value;}
		get{return winRound;}
	}

	/// <summary>
	/// Safe-box choice of the low-cash prompt in UserScore.
	/// </summary>
	private void LoadMainAndShowSafeBox(GameObject go) {
		UIManage.Instance.HideMessageBox();
		MatchManager.Instance.LoadMainAndShowSafeBox();
	}
	
	/// <summary>
	/// Exit choice of that prompt: closes the socket and loads Main through the Loading scene.
	/// </summary>
	private void ExitGame(GameObject go) {
		SocketManage.Instance.CloseSoket();	
		Global.loadSceneName = "Main";
		Application.LoadLevel("Loading");
	}
	
	/// <summary>
	/// If the logged-in player already has a chair and table, GameData is filled and the game scene
	/// loaded. If not, GameData is cleared and a sit request is sent for most room types.
	/// </summary>
	private void UserLogonFinish(GamePlayer player) {
		Log.Warning("UserLogonFinish");
		Debug.Log ("-----房间登录成功回调----------");
		UIManage.Instance.HideLoading();
		
		RoomData data = DataManager.Instance.RoomData;
		GameData gameData = DataManager.Instance.GameData;
		
		if (serverType == 4) {
			TotleRound = player.lWinCount + player.lLostCount + player.lDrawCount;
			winRound = player.lWinCount;
		}
		
		// UInt16.MaxValue in either chair or table means the player isn't seated.
		if (player.wChairID != UInt16.MaxValue && player.wTableID != UInt16.MaxValue) {
			UIManage.Instance.HideLoading();
			
			if (Global.isTailor && SRRoomManager.Instance != null) {
				SRRoomManager.Instance.loadContral = 1;
			}
			gameData.meChairID = player.wChairID;
			gameData.meTableID = player.wTableID;
			
			DataManager.Instance.UserData.chairID = player.wChairID;
			DataManager.Instance.UserData.TableID = player.wTableID;
			// 自己
			gameData.AddPlayer(data.GetPlayer(player.dwUserID).Clone());
			List<uint> keys = new List<uint>(data.GetRoomPlayers().Keys);
			foreach (uint key in keys) {
				GamePlayer p = data.GetPlayer(key);
				if (p.wTableID == gameData.meTableID) {
					gameData.AddPlayer(p.Clone());
				}
			}
			
			// With xueliuManager present, no scene load happens. Match types 4 and 16 go to
			// xueliuMatch, all others to xueliu.
			if (xueliuManager.Instance == null) {//鉴别是否在比赛场景
				switch (Global.currentGameType) {
				case GameType.NONE:
					break;
				case GameType.SDR5A: // 斗地主(摔倒)
				case GameType.SDR3A: 
					break;
				case GameType.SDRSDZ: 
					break;
				case GameType.SDRSBG: 
					break;	
				case GameType.LordLand: // 斗地主(连打)
					break;
				case GameType.XueLiu:
					if (serverType == 4 || serverType == 16) {
						if (xueliuMatchManager.Instance == null) {
							Global.lastSceneName = "Main";
							Global.loadSceneName = "xueliuMatch";
							Application.LoadLevel("Loading");
						}
					} else {
						if (xueliuManager.Instance == null) {
							Global.lastSceneName = "Main";
							Global.loadSceneName = "xueliu";
							Application.LoadLevel("Loading");
						}
					}
					break;
				default:	
					break;
				}
			}
		} else {
			DataManager.Instance.GameData.ClearPlayer();
			//非计时赛，比赛请求上桌，其他情况不请求上桌
			if (Global.serverType != 16 && !Global.isTailor && Global.currentGameType != GameType.Chat) {
				Debug.Log ("---请求上桌:----");
				SendUtilsPlatform.SendSitRequest();			
			}
			
		}
	}
	
	/// <summary>
	/// Closes the socket when bit 16384 or bit 4096 of the message type is set. For example, a type
	/// of 4097 has bit 4096 and closes, while 1 does not.
	/// </summary>
	private void SystemMessage(CMD_GR_Message message) {
		bool isClose = false;
		if ((message.wMessageType & 16384)!= 0) {
			// 全局消息
			isClose = true;
		} else if ((message.wMessageType & 4096)!= 0) {
			// 关闭房间
			isClose = true;
		}
		if (isClose) {
			SocketManage.Instance.CloseSoket();
			Debug.Log("--LoadMain--");
		}
	}
	
	/// <summary>
	/// Message-box callback that reconnects to FreeRoomServer and logs in with a fixed kind ID,
	/// which must be a key of listGameKind for LoginGameServerData.
	/// </summary>
	public void GotoFreeRoom(GameObject go) {
		UIManage.Instance.HideMessageBox();
		
		SocketManage.Instance.CloseSoket();
		
		if (FreeRoomServer != null) {
			Global.currentGameType = GameType.XueLiu;
			SocketManage.Instance.Connect(Utility.Int2IP((int)FreeRoomServer.dwServerAddr), FreeRoomServer.wServerPort);
			SocketManage.Instance.SendData((ushort)201,(ushort)102,
				LoginGameServerData(3001), true);
			
		} else {
			UIManage.Instance.ShowAlert(string.Empty,"抱歉，现在未开启免费房间",true, "确定", null);
		}
		
	}
	
	/// <summary>
	/// Builds the serialized logon packet for the given kind. The kind must exist in listGameKind,
	/// whose dwMaxVersion becomes the process version. Device type is always Android here.
	/// </summary>
	public byte[] LoginGameServerData(int KindID) {
		CMD_GR_LogonByUserID logonByUserID = new CMD_GR_LogonByUserID();
		logonByUserID.dwLabbyVersion = 393227u;
		logonByUserID.dwProcessVersion = DataManager.Instance.listGameKind[KindID].dwMaxVersion;
		logonByUserID.dwDeviceType = (uint)DeviceType.Android;
		logonByUserID.szComputerID = Device.GetDeviceUniqueIdentifier();						
		logonByUserID.dwUserID = DataManager.Instance.UserData.userID;
		logonByUserID.szPassWord = MD5Tool.Encrypt(DataManager.Instance.UserData.password).ToString();

		Log.Debug("DataManager.Instance.UserData.userID:" + DataManager.Instance.UserData.userID);

		return logonByUserID.ToArray();
	}
	
	/// <summary>
	/// Returns true only when gameScore reaches limitcoin. The limit is stored in
	/// Global.EnterLimitScore first, so UserScore checks later scores against it.
	/// </summary>
	public bool CheckEnterCoin(long limitcoin) {
		Limitcoin = limitcoin;
		Global.EnterLimitScore = limitcoin;
		// When coins fall short, any open MatchCertPanel clone is destroyed before prompting.
		if (DataManager.Instance.UserData.gameScore < limitcoin){ 
			if(GameObject.Find("MatchCertPanel(Clone)")!=null){
				NGUITools.Destroy(GameObject.Find("MatchCertPanel(Clone)"));
			}
			// Example with limit 1000, score 400 and bank 700: 1100 covers it, so the safe-box
			// prompt appears. With bank 500, the low-pro info is requested from the login server.
			if (DataManager.Instance.UserData.gameScore + DataManager.Instance.UserData.BankGold >= limitcoin) {
				UIManage.Instance.ShowMessageBox("提示","您的金币少于" + limitcoin + ",无法进入房间,是否去保险箱取钱",ShowSafeBox,null);
				return false;
			}
			SocketManage.Instance.CloseSoket();
			SocketManage.Instance.ConnectLoginServer();
			// One-shot handler: getLowProInfo removes itself when the reply arrives.
			EventDispatcher.addGameBankRuptcyEventHandler(getLowProInfo);
			SendUtilsPlatform.SendGetLowPorInfo();
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// A positive ITime shows the BankRuptcy panel with the reply's gold and time. Otherwise the
	/// user is offered the low-pro claim for the stored limit.
	/// </summary>
	private void getLowProInfo(CMD_GP_LowPro_Info result) {
		EventDispatcher.removeGameBankRuptcyEventHandler(getLowProInfo);
		if (result.ITime > 0) {
			UIManage.Instance.ShowPanel("Prefabs/UI/BankRuptcy");
			GameObject l_bankruptcy=GameObject.Find("BankRuptcy(Clone)");
			l_bankruptcy.GetComponent<BankRuptcy>().SetLowPInfo(result.lGold,result.ITime,GameType.XueLiu);
		} else {
			UIManage.Instance.ShowMessageBox("提示","您的金币少于" + Limitcoin + "无法进入房间,是否领取低保？",GetLowPro,null);
		}
	}
	
	/// <summary>
	/// Reconnects to the login server and sends the claim, registering a one-shot handler for its
	/// result.
	/// </summary>
	private void GetLowPro(GameObject btn) {
		UIManage.Instance.HideMessageBox();
		SocketManage.Instance.ConnectLoginServer();
		EventDispatcher.addGetLowProEventHandler(EventGetLowProResult);
		SendUtilsPlatform.SendGetLowPor();
	}
	
	private void EventGetLowProResult(CMD_GP_LowPro_Return result) {
		EventDispatcher.removeGetLowProEventHandler(EventGetLowProResult);
		// Return value 0 means success and triggers a user-info refresh; any other value shows the
		// server's decoded message.
		if (result.cbReturnValue == 0) {
			UIManage.Instance.ShowAlert("提示","领取成功",true,"确定",null);
			DataManager.Instance.RequestUserInfo();
		} else {
			UIManage.Instance.ShowAlert("提示", Utility.GetPlatfromEncodingString(result.szDescribeString) , true, "确定", null);
		}
	}
	
	private void ShowSafeBox(GameObject go) {
		UIManage.Instance.HideMessageBox();
		UIManage.Instance.ShowPanel("Prefabs/UI/SafeBox/SafeBox");
	}
	
	/// <summary>
	/// Filters the servers of kindID by type. Gold, Tailor, Free and Chat need wServerType 2 with
	/// cbRoomLev 0, 1, 2 and 3 respectively; Match needs type 4 and MatchT type 16. An unknown kind
	/// throws inside the try, so the result is an empty list, never null.
	/// </summary>
	public List<tagGameServer> GetServers(GameServerType type , int kindID) {
		try {
			Dictionary<int,List<tagGameServer>> dic=DataManager.Instance.listGameServer;
			List<tagGameServer> list=dic[kindID];
			List<tagGameServer> sevices=new List<tagGameServer>();
			
			foreach(tagGameServer sev in list){
				switch (type) {
				case GameServerType.Gold:
					if (sev.cbRoomLev == 0 && sev.wServerType == 2) {
						sevices.Add(sev);
						Debug.Log("server name : " + Utility.GetPlatfromEncodingString(sev.szServerName));
					}
					break;
				case GameServerType.Match:
					if (sev.wServerType == 4) {
						sevices.Add(sev);
						Debug.Log("server name : " + Utility.GetPlatfromEncodingString(sev.szServerName));
					}
					break;
				case GameServerType.MatchT:
					if (sev.wServerType == 16) {
						sevices.Add(sev);
						Debug.Log("server name : " + Utility.GetPlatfromEncodingString(sev.szServerName));
					}
					break;
				case GameServerType.Tailor:
					if (sev.cbRoomLev == 1 && sev.wServerType == 2) {
						sevices.Add(sev);
						Debug.Log("server name : " + Utility.GetPlatfromEncodingString(sev.szServerName));
					}
					break;
				case GameServerType.Free:
					if (sev.cbRoomLev == 2 && sev.wServerType == 2) {
						sevices.Add(sev);
						Debug.Log("server name : " + Utility.GetPlatfromEncodingString(sev.szServerName));
					}
				    break;
				case GameServerType.Chat:
					if (sev.cbRoomLev == 3 && sev.wServerType == 2) {
						sevices.Add(sev);
					}
					break;
				default:
					break;
				}
			}
			
			return sevices;
		} catch (Exception e) {
			Debug.Log(e.Message);
		}
		
		List<tagGameServer> emptySevices = new List<tagGameServer>();
		return emptySevices;
		
	}

	/// <summary>
	/// Logs the ID and returns true for any input.
	/// </summary>
	public bool IsOnSameTable(string userid){
		Debug.Log("发送语音的玩家id"+userid);
		return true;
	}
}


public class UserStatusMsg {
	private CMD_GR_UserStatus mUserStatus;
}
