/// <summary>
/// Event hub for the login server, room and table frame (the game's own messages go through
/// EventXueliuDisaptcher). Each event: a delegate type, a public static field, a raise method that
/// skips the call when no one is subscribed, and add/remove wrappers. SocketManage raises them on
/// the main thread.
/// </summary>
public static class EventDispatcher {
	public delegate void UserSitFailedEventHandler(byte[] data);
	public static UserSitFailedEventHandler userSitFailedEventHandler;

	/// <summary>
	/// Room: sit failed; the body is a CMD_GR_LogonError.
	/// </summary>
	public static void EventUserSitFailed(byte[] data) {
		if (userSitFailedEventHandler != null) {
			userSitFailedEventHandler(data);
		}
	}

	public static void addUserSitFailedEventHandler(UserSitFailedEventHandler func) {
		userSitFailedEventHandler += func;
	}

	public static void removeUserSitFailedEventHandler(UserSitFailedEventHandler func) {
		userSitFailedEventHandler -= func;
	}

	public delegate void UserStatusEventHandler(CMD_GR_UserStatus userStatus);
	public static UserStatusEventHandler userStatusEventHandler;

	/// <summary>
	/// Room: a user's status and seat.
	/// </summary>
	public static void EventRoomUserStatus(CMD_GR_UserStatus userStatus) {
		if (userStatusEventHandler != null) {
			userStatusEventHandler(userStatus);
		}
	}

	public static void addUserStatusEventHandler(UserStatusEventHandler func) {
		userStatusEventHandler += func;
	}

	public static void removeUserStatusEventHandler(UserStatusEventHandler func) {
		userStatusEventHandler -= func;
	}

	public delegate void UserComeEventHandler(GamePlayer player);
	public static UserComeEventHandler userComeEventHandler;

	/// <summary>
	/// Room: a user's record.
	/// </summary>
	public static void EventUserCome(GamePlayer player) {
		if (userComeEventHandler != null) {
			userComeEventHandler(player);
		}
	}

	public static void addUserComeEventHandler(UserComeEventHandler func) {
		userComeEventHandler += func;
	}

	public static void removeUserComeEventHandler(UserComeEventHandler func) {
		userComeEventHandler -= func;
	}

	public delegate void UserLogonFinishEventHandler(GamePlayer player);
	public static UserLogonFinishEventHandler userLogonFinishEventHandler;

	/// <summary>
	/// Room: logon finished; the logged-on user (not seated when chair/table are UInt16.MaxValue).
	/// </summary>
	public static void EventUserLogonFinish(GamePlayer player) {
		if (userLogonFinishEventHandler != null) {
			userLogonFinishEventHandler(player);
		}
	}

	public static void addUserLogonFinishEventHandler(UserLogonFinishEventHandler func) {
		userLogonFinishEventHandler += func;
	}

	public static void removeUserLogonFinishEventHandler(UserLogonFinishEventHandler func) {
		userLogonFinishEventHandler -= func;
	}

	public delegate void UserLogonErrorEventHandler(CMD_GR_LogonError logonError);
	public static UserLogonErrorEventHandler userLogonErrorEventHandler;

	/// <summary>
	/// Room: logon refused or redirected.
	/// </summary>
	public static void EventUserLogonError(CMD_GR_LogonError logonError) {
		if (userLogonErrorEventHandler != null) {
			userLogonErrorEventHandler(logonError);
		}
	}

	public static void addUserLogonErrorEventHandler(UserLogonErrorEventHandler func) {
		userLogonErrorEventHandler += func;
	}

	public static void removeUserLogonErrorEventHandler(UserLogonErrorEventHandler func) {
		userLogonErrorEventHandler -= func;
	}

	public delegate void SystemMessageEventHandler(CMD_GR_Message message);
	public static SystemMessageEventHandler systemMessageEventHandler;

	/// <summary>
	/// Room: a system message.
	/// </summary>
	public static void EventSystemMessage(CMD_GR_Message message) {
		if (systemMessageEventHandler != null) {
			systemMessageEventHandler(message);
		}
	}

	public static void addSystemMessageEventHandler(SystemMessageEventHandler func) {
		systemMessageEventHandler += func;
	}

	public static void removeSystemMessageEventHandler(SystemMessageEventHandler func) {
		systemMessageEventHandler -= func;
	}

	public delegate void UserScoreEventHandler(byte[] data);
	public static UserScoreEventHandler userScoreEventHandler;

	/// <summary>
	/// Room: a user's score; the body is a CMD_GR_UserScore.
	/// </summary>
	public static void EventUserScore(byte[] data) {
		if (userScoreEventHandler != null) {
			userScoreEventHandler(data);
		}
	}

	public static void addUserScoreEventHandler(UserScoreEventHandler func) {
		userScoreEventHandler += func;
	}

	public static void removeUserScoreEventHandler(UserScoreEventHandler func) {
		userScoreEventHandler -= func;
	}

	public delegate void NetErrorEventHandler(SocketEvent netEvent);
	public static NetErrorEventHandler netErrorEventHandler;

	/// <summary>
	/// Socket: connected, refused, timed out or closed.
	/// </summary>
	public static void EventNetError(SocketEvent netEvent) {
		if (netErrorEventHandler != null) {
			netErrorEventHandler(netEvent);
		}
	}

	public static void addNetErrorEventHandler(NetErrorEventHandler func) {
		netErrorEventHandler += func;
	}

	public static void removeNetErrorEventHandler(NetErrorEventHandler func) {
		netErrorEventHandler -= func;
	}

	public delegate void GameBankRuptcyEventHandler(CMD_GP_LowPro_Info info);
	public static GameBankRuptcyEventHandler gameBankRuptcyEventHandler;

	/// <summary>
	/// Login server: the subsidy info.
	/// </summary>
	public static void EventGameBankRuptcy(CMD_GP_LowPro_Info info) {
		if (gameBankRuptcyEventHandler != null) {
			gameBankRuptcyEventHandler(info);
		}
	}

	public static void addGameBankRuptcyEventHandler(GameBankRuptcyEventHandler func) {
		gameBankRuptcyEventHandler += func;
	}

	public static void removeGameBankRuptcyEventHandler(GameBankRuptcyEventHandler func) {
		gameBankRuptcyEventHandler -= func;
	}

	public delegate void GetLowProEventHandler(CMD_GP_LowPro_Return result);
	public static GetLowProEventHandler getLowProEventHandler;

	/// <summary>
	/// Login server: the subsidy claim's result.
	/// </summary>
	public static void EventGetLowPro(CMD_GP_LowPro_Return result) {
		if (getLowProEventHandler != null) {
			getLowProEventHandler(result);
		}
	}

	public static void addGetLowProEventHandler(GetLowProEventHandler func) {
		getLowProEventHandler += func;
	}

	public static void removeGetLowProEventHandler(GetLowProEventHandler func) {
		getLowProEventHandler -= func;
	}

	public delegate void SceneEventHandler(byte[] data);
	public static SceneEventHandler sceneEventHandler;

	/// <summary>
	/// Table: the scene of the current phase (a CMDXueLiu.CMD_S_Status* body).
	/// </summary>
	public static void EventScene(byte[] data) {
		if (sceneEventHandler != null) {
			sceneEventHandler(data);
		}
	}

	public static void addSceneEventHandler(SceneEventHandler func) {
		sceneEventHandler += func;
	}

	public static void removeSceneEventHandler(SceneEventHandler func) {
		sceneEventHandler -= func;
	}

	public delegate void CMD_GF_Option_EventHandler(CMD_GF_Option option);
	public static CMD_GF_Option_EventHandler gfOptionEventHandler;

	/// <summary>
	/// Table: the game status, before the scene.
	/// </summary>
	public static void EventCMD_GF_Option(CMD_GF_Option option) {
		if (gfOptionEventHandler != null) {
			gfOptionEventHandler(option);
		}
	}

	public static void addCMD_GF_Option_EventHandler(CMD_GF_Option_EventHandler func) {
		gfOptionEventHandler += func;
	}

	public static void removeCMD_GF_Option_EventHandler(CMD_GF_Option_EventHandler func) {
		gfOptionEventHandler -= func;
	}

	public delegate void GameUserChatEventHandler(CMD_GR_UserChat chat);
	public static GameUserChatEventHandler gameUserChatEventHandler;

	/// <summary>
	/// Table: a chat message.
	/// </summary>
	public static void EventGameUserChat(CMD_GR_UserChat chat) {
		if (gameUserChatEventHandler != null) {
			gameUserChatEventHandler(chat);
		}
	}

	public static void addGameUserChatEventHandler(GameUserChatEventHandler func) {
		gameUserChatEventHandler += func;
	}

	public static void removeGameUserChatEventHandler(GameUserChatEventHandler func) {
		gameUserChatEventHandler -= func;
	}

	public delegate void DownloadFinishEventHandler(uint userId, string path);
	public static DownloadFinishEventHandler downloadFinishEventHandler;

	/// <summary>
	/// DownLoadManager: a face image of the user was saved at path.
	/// </summary>
	public static void EventDownloadFinish(uint userId, string path) {
		if (downloadFinishEventHandler != null) {
			downloadFinishEventHandler(userId, path);
		}
	}

	public static void addDownloadFinishEventHandler(DownloadFinishEventHandler func) {
		downloadFinishEventHandler += func;
	}

	public static void removeDownloadFinishEventHandler(DownloadFinishEventHandler func) {
		downloadFinishEventHandler -= func;
	}

	public delegate void SendGiftNotifyEventHandler(CMD_GF_GiftNotify giftNotify);
	public static SendGiftNotifyEventHandler sendGiftNotifyEventHandler;

	/// <summary>
	/// Table: a gift between two users.
	/// </summary>
	public static void EventSendGiftNotify(CMD_GF_GiftNotify giftNotify) {
		if (sendGiftNotifyEventHandler != null) {
			sendGiftNotifyEventHandler(giftNotify);
		}
	}

	public static void addSendGiftNotifyEventHandler(SendGiftNotifyEventHandler func) {
		sendGiftNotifyEventHandler += func;
	}

	public static void removeSendGiftNotifyEventHandler(SendGiftNotifyEventHandler func) {
		sendGiftNotifyEventHandler -= func;
	}

	public delegate void BuglePropertyEventHandler(CMD_GF_BugleProperty bugle);
	public static BuglePropertyEventHandler buglePropertyEventHandler;

	/// <summary>
	/// Table: a bugle message.
	/// </summary>
	public static void EventBugleProperty(CMD_GF_BugleProperty bugle) {
		if (buglePropertyEventHandler != null) {
			buglePropertyEventHandler(bugle);
		}
	}

	public static void addBuglePropertyEventHandler(BuglePropertyEventHandler func) {
		buglePropertyEventHandler += func;
	}

	public static void removeBuglePropertyEventHandler(BuglePropertyEventHandler func) {
		buglePropertyEventHandler -= func;
	}
}
