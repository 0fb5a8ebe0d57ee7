/// <summary>
/// Sends to the login server (user info, subsidy) and the room's sit request (numbers in CmdStruct).
/// </summary>
public static class SendUtilsPlatform {
	/// <summary>
	/// Asks the login server for my user info (the reply fills DataManager's UserData).
	/// </summary>
	public static void SendGetUserInfo() {
		CMD_GP_GetUserInfo request = new CMD_GP_GetUserInfo();
		request.dwUserID = DataManager.Instance.UserData.userID;
		request.szPassWord = MD5Tool.Encrypt(DataManager.Instance.UserData.password);
		SocketManage.Instance.SendData(CmdStruct.MDM_GP_USER, CmdStruct.SUB_GP_GET_USER_INFO, request.ToArray(), true);
	}

	/// <summary>
	/// Asks the login server for the subsidy info (answer: EventGameBankRuptcy).
	/// </summary>
	public static void SendGetLowPorInfo() {
		SendLowPro(CmdStruct.SUB_GP_GET_LOWPRO_INFO);
	}

	/// <summary>
	/// Claims the subsidy (answer: EventGetLowPro).
	/// </summary>
	public static void SendGetLowPor() {
		SendLowPro(CmdStruct.SUB_GP_GET_LOWPRO);
	}

	/// <summary>
	/// Asks the room for any free seat.
	/// </summary>
	public static void SendSitRequest() {
		CMD_GR_UserSitReq sitReq = new CMD_GR_UserSitReq();
		sitReq.wTableID = ushort.MaxValue;
		sitReq.wChairID = ushort.MaxValue;
		SocketManage.Instance.SendData(CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_USER_SIT_REQ, sitReq.ToArray(), true);
	}

	private static void SendLowPro(ushort sub) {
		CMD_GP_LowPro_Req request = new CMD_GP_LowPro_Req();
		request.dwUserID = DataManager.Instance.UserData.userID;
		SocketManage.Instance.SendData(CmdStruct.MDM_GP_USER, sub, request.ToArray(), true);
	}
}
