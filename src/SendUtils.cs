/// <summary>
/// Sends to the room/table server the client is seated on (numbers in CmdStruct).
/// </summary>
public static class SendUtils {
	/// <summary>
	/// Answers an offer: code 0 pass, 8 peng, 32 gang, 64 hu, on the card.
	/// </summary>
	public static void SendOpreate(byte code, byte card) {
		CMDXueLiu.CMD_C_OperateCard operate = new CMDXueLiu.CMD_C_OperateCard();
		operate.cbOperateCode = code;
		operate.cbOperateCard = card;
		SocketManage.Instance.SendData(CmdStruct.MDM_GF_GAME, CmdStruct.SUB_C_OPERATE_CARD, operate.ToArray(), true);
	}

	public static void SendOutCard(byte card) {
		CMDXueLiu.CMD_C_OutCard outCard = new CMDXueLiu.CMD_C_OutCard();
		outCard.cbCardData = card;
		SocketManage.Instance.SendData(CmdStruct.MDM_GF_GAME, CmdStruct.SUB_C_OUT_CARD, outCard.ToArray(), true);
	}

	/// <summary>
	/// The three tiles given in the exchange.
	/// </summary>
	public static void SendXuanSanZhang(byte[] cards) {
		CMDXueLiu.CMD_C_XuanSanZhang xuan = new CMDXueLiu.CMD_C_XuanSanZhang();
		xuan.cbCardData = cards;
		SocketManage.Instance.SendData(CmdStruct.MDM_GF_GAME, CmdStruct.SUB_C_XUAN_SAN_ZHANG, xuan.ToArray(), true);
	}

	public static void SendTrustee(bool trustee) {
		CMDXueLiu.CMD_C_Trustee cmd = new CMDXueLiu.CMD_C_Trustee();
		cmd.bTrustee = trustee;
		SocketManage.Instance.SendData(CmdStruct.MDM_GF_GAME, CmdStruct.SUB_C_TRUSTEE, cmd.ToArray(), true);
	}

	public static void SendUserReady() {
		SocketManage.Instance.SendCmd(CmdStruct.MDM_GF_FRAME, CmdStruct.SUB_GF_USER_READY, true);
	}

	/// <summary>
	/// Stands up from the table (the room answers with my status, chair UInt16.MaxValue).
	/// </summary>
	public static void SendLeftTable() {
		SocketManage.Instance.SendCmd(CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_USER_STANDUP, true);
	}

	/// <summary>
	/// Leaves the game (the room answers with my status, chair UInt16.MaxValue, free).
	/// </summary>
	public static void SendLeftGame() {
		SocketManage.Instance.SendCmd(CmdStruct.MDM_GF_FRAME, CmdStruct.SUB_GF_LEFT_GAME, true);
	}

	/// <summary>
	/// Tells the table the scene is loaded; it answers CMD_GF_Option, then the scene of that status.
	/// </summary>
	public static void SendSitSuccess() {
		SocketManage.Instance.SendCmd(CmdStruct.MDM_GF_FRAME, CmdStruct.SUB_GF_GAME_OPTION, true);
	}

	/// <summary>
	/// A chat line to my table.
	/// </summary>
	public static void SendUserChat(string text) {
		CMD_GR_UserChat chat = new CMD_GR_UserChat();
		chat.dwSendUserID = DataManager.Instance.UserData.userID;
		chat.szChatMessage = CmdStruct.GetBytes(text);
		SocketManage.Instance.SendData(CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_USER_CHAT, chat.ToArray(), true);
	}
}
