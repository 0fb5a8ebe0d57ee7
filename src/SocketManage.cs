/*
 * Keeps at most one TCP connection and turns its bytes into game events on Unity's main thread.
 * The socket is shared by two threads: the reader thread only frames packets and queues them, and
 * the main thread parses and raises events, so handlers never run on the reader thread. The client
 * field and the packet queue change together under one lock. This lets a reader whose client was
 * replaced or closed see that it is stale and drop its data instead of feeding the new
 * connection's queue. Sending runs on the caller's thread straight through SendData and does not
 * use the queue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// The one TCP connection (login server or room). Connect blocks up to ConnectTimeout; a reader
/// thread queues whole packets and Update hands them, on the main thread, to Dispatch, which
/// parses each and raises its event. Packet layout and numbers: CmdStruct.
/// </summary>
public class SocketManage : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the last object to wake wins, and Instance is null before any Awake runs.
	/// </summary>
	private static SocketManage _instance;
	public static SocketManage Instance {
		get { return _instance; }
	}

	/// <summary>
	/// In milliseconds, passed to Task.Wait, so Connect can hold the main thread for up to five
	/// seconds.
	/// </summary>
	private const int ConnectTimeout = 5000;

	private TcpClient client;
	/// <summary>
	/// Packets (header + body) read for the current client; null marks a drop by the peer.
	/// </summary>
	private Queue<byte[]> packets = new Queue<byte[]>();
	/// <summary>
	/// Guards both client and packets. Read on the reader thread and Update, Connect and Drop on
	/// the main thread all go through it.
	/// </summary>
	private readonly object locker = new object();

	void Awake() {
		_instance = this;
	}

	/// <summary>
	/// Drains every queued packet in one frame. Count is checked again on each pass, so packets
	/// cleared by a handler that reconnects are never handled.
	/// </summary>
	void Update() {
		while (true) {
			byte[] packet;
			// The lock is held only for the dequeue, so the reader thread is not blocked while
			// handlers run.
			lock (locker) {
				if (packets.Count == 0) {
					return;
				}
				packet = packets.Dequeue();
			}
			// Drop clears any packets still queued behind the mark. Global.closeScoket is not set
			// here, unlike CloseSoket, which sets it to 1 before raising the same event.
			if (packet == null) {
				Debug.Log("SocketManage: connection closed by the server");
				Drop();
				EventDispatcher.EventNetError(SocketEvent.ErrorConnectClose);
			} else {
				// The reader sized the packet from its header, so the body is everything after the
				// header; for example, a size field of 10 with a HeaderSize of 6 gives a 4-byte
				// body.
				byte[] body = new byte[packet.Length - CmdStruct.HeaderSize];
				Array.Copy(packet, CmdStruct.HeaderSize, body, 0, body.Length);
				// The size field sits at byte 0, main at byte 2 and sub at byte 4, read in the
				// platform's byte order.
				Dispatch(BitConverter.ToUInt16(packet, 2), BitConverter.ToUInt16(packet, 4), body);
			}
		}
	}

	void OnDestroy() {
		Drop();
	}

	/// <summary>
	/// Closes any connection, then connects; raises ConnectSuccess, ConnectFailed (refused) or
	/// ErrorConnectTimeout, with Global.closeScoket reset to 0 first.
	/// </summary>
	public void Connect(string ip, ushort port) {
		// Listeners of the old connection first see ErrorConnectClose with closeScoket 1. Only
		// then does the new attempt reset the flag and report its own result.
		CloseSoket();
		TcpClient c = new TcpClient();
		SocketEvent result;
		try {
			// Wait returns false when the timeout passes first; a refused connection surfaces as
			// an AggregateException from Wait.
			result = c.ConnectAsync(ip, port).Wait(ConnectTimeout) ? SocketEvent.ConnectSuccess : SocketEvent.ErrorConnectTimeout;
		} catch (AggregateException) {
			result = SocketEvent.ConnectFailed;
		}
		Debug.Log("SocketManage: connect " + ip + ":" + port + " " + result);
		if (result == SocketEvent.ConnectSuccess) {
			// After client becomes c, a reader of the previous client fails its check and exits.
			// Clearing the queue discards anything the old reader queued before that.
			lock (locker) {
				client = c;
				packets.Clear();
			}
			// The reader gets its own client as the argument, not the field, so it can tell when
			// it is no longer current.
			Thread reader = new Thread(Read);
			// A background thread does not keep the process alive at exit.
			reader.IsBackground = true;
			reader.Start(c);
		} else {
			// Closing a timed-out client abandons its pending connect, so it never becomes
			// current.
			c.Close();
		}
		// Reset whatever the result, then the result event is raised.
		Global.closeScoket = 0;
		EventDispatcher.EventNetError(result);
	}

	/// <summary>
	/// Connects to the login server of the settings.
	/// </summary>
	public void ConnectLoginServer() {
		Connect(DataManager.Instance.LoginServerIP, DataManager.Instance.LoginServerPort);
	}

	/// <summary>
	/// When connected: marks the close as deliberate (Global.closeScoket = 1), closes, drops the
	/// queued packets and raises ErrorConnectClose at once.
	/// </summary>
	public void CloseSoket() {
		// When not connected there is no flag change and no event, so a second call does nothing.
		if (client == null) {
			return;
		}
		Global.closeScoket = 1;
		Drop();
		EventDispatcher.EventNetError(SocketEvent.ErrorConnectClose);
	}

	public bool GetConnected() {
		return client != null;
	}

	/// <summary>
	/// Sends header (size, main, sub) and body; the flag is kept for the callers, every packet goes
	/// out at once. Not connected: the packet is dropped with a log line.
	/// </summary>
	public void SendData(ushort main, ushort sub, byte[] data, bool flag) {
		if (client == null) {
			Debug.Log("SocketManage: not connected, " + main + "/" + sub + " not sent");
			return;
		}
		BinaryWriter w = CmdStruct.Writer();
		// The size field counts the header as well, matching what Read expects at byte 0.
		w.Write((ushort)(CmdStruct.HeaderSize + (data == null ? 0 : data.Length)));
		w.Write(main);
		w.Write(sub);
		if (data != null) {
			w.Write(data);
		}
		// A failed write is only logged and the client stays current; a dead peer is then reported
		// by the reader's drop mark.
		try {
			client.GetStream().Write(w.Bytes());
		} catch (Exception e) {
			Debug.Log("SocketManage: send " + main + "/" + sub + " failed: " + e.Message);
		}
	}

	/// <summary>
	/// Sends a command without body.
	/// </summary>
	public void SendCmd(ushort main, ushort sub, bool flag) {
		SendData(main, sub, null, flag);
	}

	/// <summary>
	/// Closes the client and forgets its queued packets (its reader thread then stops queueing).
	/// </summary>
	private void Drop() {
		// Clearing client and the queue under the lock means a reader's check-and-enqueue cannot
		// slip in between, so nothing from the closed client survives.
		lock (locker) {
			if (client != null) {
				client.Close();
			}
			client = null;
			packets.Clear();
		}
	}

	/// <summary>
	/// Reader thread of one client: queues whole packets while that client is current; at EOF or
	/// an error it queues the drop mark.
	/// </summary>
	private void Read(object state) {
		TcpClient c = (TcpClient)state;
		try {
			NetworkStream stream = c.GetStream();
			while (true) {
				byte[] header = new byte[CmdStruct.HeaderSize];
				// At end of stream this throws EndOfStreamException, which ends the loop through
				// the catch.
				stream.ReadExactly(header, 0, header.Length);
				// A size field smaller than HeaderSize makes the copy below throw, which ends this
				// reader as a drop.
				byte[] packet = new byte[BitConverter.ToUInt16(header, 0)];
				Array.Copy(header, packet, header.Length);
				stream.ReadExactly(packet, header.Length, packet.Length - header.Length);
				lock (locker) {
					// A replaced or dropped client's reader exits without a drop mark.
					if (client != c) {
						return;
					}
					packets.Enqueue(packet);
				}
			}
		} catch (Exception) {
			// Closing the client in Drop also makes the pending read throw. Because client is null
			// by then, no drop mark is queued and a deliberate close is not reported twice.
			lock (locker) {
				if (client == c) {
					packets.Enqueue(null);
				}
			}
		}
	}

	/// <summary>
	/// Parses one packet and raises its event. The game's own events are raised only when
	/// subscribed, since EventXueliuDisaptcher does not check.
	/// </summary>
	private void Dispatch(ushort main, ushort sub, byte[] body) {
		switch ((main, sub)) {
		case (CmdStruct.MDM_GP_USER, CmdStruct.SUB_GP_USER_INFO): {
			CMD_GP_UserInfo info = new CMD_GP_UserInfo();
			info.Init(body);
			// UserData is updated in place and no event is raised; StartManager's Update waits for
			// dtp_user_accounts to become non-empty before loading Main.
			UserData user = DataManager.Instance.UserData;
			user.userID = info.dwUserID;
			user.username = Utility.GetPlatfromEncodingString(info.szAccounts);
			user.dtp_user_accounts = user.username;
			// Any gender value other than GENDER_FEMALE maps to MAN.
			user.gender = info.cbGender == GameConstants.GENDER_FEMALE ? GameGender.FEMALE : GameGender.MAN;
			user.gameScore = info.lScore;
			user.BankGold = info.lBankGold;
			break;
		}
		case (CmdStruct.MDM_GP_USER, CmdStruct.SUB_GP_LOWPRO_INFO): {
			CMD_GP_LowPro_Info info = new CMD_GP_LowPro_Info();
			info.Init(body);
			EventDispatcher.EventGameBankRuptcy(info);
			break;
		}
		case (CmdStruct.MDM_GP_USER, CmdStruct.SUB_GP_LOWPRO_RETURN): {
			CMD_GP_LowPro_Return result = new CMD_GP_LowPro_Return();
			result.Init(body);
			EventDispatcher.EventGetLowPro(result);
			break;
		}
		case (CmdStruct.MDM_GR_LOGON, CmdStruct.SUB_GR_LOGON_FINISH): {
			GamePlayer player = new GamePlayer();
			player.Init(body);
			EventDispatcher.EventUserLogonFinish(player);
			break;
		}
		case (CmdStruct.MDM_GR_LOGON, CmdStruct.SUB_GR_LOGON_ERROR): {
			CMD_GR_LogonError error = new CMD_GR_LogonError();
			error.Init(body);
			EventDispatcher.EventUserLogonError(error);
			break;
		}
		case (CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_USER_COME): {
			GamePlayer player = new GamePlayer();
			player.Init(body);
			EventDispatcher.EventUserCome(player);
			break;
		}
		case (CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_USER_STATUS): {
			CMD_GR_UserStatus status = new CMD_GR_UserStatus();
			status.Init(body);
			EventDispatcher.EventRoomUserStatus(status);
			break;
		}
		// Score and sit-failed packets are passed on as raw bodies for their handlers to parse.
		case (CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_USER_SCORE):
			EventDispatcher.EventUserScore(body);
			break;
		case (CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_SIT_FAILED):
			EventDispatcher.EventUserSitFailed(body);
			break;
		case (CmdStruct.MDM_GR_USER, CmdStruct.SUB_GR_USER_CHAT): {
			CMD_GR_UserChat chat = new CMD_GR_UserChat();
			chat.Init(body);
			EventDispatcher.EventGameUserChat(chat);
			break;
		}
		case (CmdStruct.MDM_GR_SYSTEM, CmdStruct.SUB_GR_SYSTEM_MESSAGE): {
			CMD_GR_Message message = new CMD_GR_Message();
			message.Init(body);
			EventDispatcher.EventSystemMessage(message);
			break;
		}
		case (CmdStruct.MDM_GR_STATUS, CmdStruct.SUB_GR_TABLE_INFO):
			// Without an SRRoomManager in the scene, table lists are discarded.
			if (SRRoomManager.Instance != null) {
				List<TableData> tables = new List<TableData>();
				// The body is cut into fixed records. Trailing bytes shorter than one record are
				// ignored; for example, a Size of 8 and a body of 20 give two tables.
				for (int i = 0; i + CMD_GR_TableInfo.Size <= body.Length; i += CMD_GR_TableInfo.Size) {
					byte[] record = new byte[CMD_GR_TableInfo.Size];
					Array.Copy(body, i, record, 0, record.Length);
					tables.Add(ToTableData(record));
				}
				SRRoomManager.Instance.SetTableList(tables);
			}
			break;
		case (CmdStruct.MDM_GR_STATUS, CmdStruct.SUB_GR_TABLE_STATUS):
			if (SRRoomManager.Instance != null) {
				// A status update carries exactly one table record, parsed directly.
				SRRoomManager.Instance.UpdateTable(ToTableData(body));
			}
			break;
		case (CmdStruct.MDM_GF_FRAME, CmdStruct.SUB_GF_OPTION): {
			CMD_GF_Option option = new CMD_GF_Option();
			option.Init(body);
			EventDispatcher.EventCMD_GF_Option(option);
			break;
		}
		case (CmdStruct.MDM_GF_FRAME, CmdStruct.SUB_GF_SCENE):
			EventDispatcher.EventScene(body);
			break;
		case (CmdStruct.MDM_GF_FRAME, CmdStruct.SUB_GF_GIFT_NOTIFY): {
			CMD_GF_GiftNotify gift = new CMD_GF_GiftNotify();
			gift.Init(body);
			EventDispatcher.EventSendGiftNotify(gift);
			break;
		}
		case (CmdStruct.MDM_GF_FRAME, CmdStruct.SUB_GF_BUGLE): {
			CMD_GF_BugleProperty bugle = new CMD_GF_BugleProperty();
			bugle.Init(body);
			EventDispatcher.EventBugleProperty(bugle);
			break;
		}
		case (CmdStruct.MDM_GF_GAME, CmdStruct.SUB_S_BANKER):
			if (EventXueliuDisaptcher.BankerInfoEvent != null) {
				CMDXueLiu.CMD_S_Banker banker = new CMDXueLiu.CMD_S_Banker();
				banker.Init(body);
				EventXueliuDisaptcher.BankerInfoHandlerEvent(banker);
			}
			break;
		case (CmdStruct.MDM_GF_GAME, CmdStruct.SUB_S_QUEDING_PAIDUN):
			if (EventXueliuDisaptcher.PaiDunEvent != null) {
				CMDXueLiu.CMD_S_QueDingPaiDun paiDun = new CMDXueLiu.CMD_S_QueDingPaiDun();
				paiDun.Init(body);
				EventXueliuDisaptcher.QueDingPaiDun(paiDun);
			}
			break;
		case (CmdStruct.MDM_GF_GAME, CmdStruct.SUB_S_HUAN_SAN_ZHANG):
			if (EventXueliuDisaptcher.HuanSanEvent != null) {
				CMDXueLiu.CMD_S_HuanSanZhang huanSan = new CMDXueLiu.CMD_S_HuanSanZhang();
				huanSan.Init(body);
				EventXueliuDisaptcher.HuanSanHandlerEvent(huanSan);
			}
			break;
		case (CmdStruct.MDM_GF_GAME, CmdStruct.SUB_S_CARD_EXCHANGER):
			if (EventXueliuDisaptcher.exchangeCardEvent != null) {
				CMDXueLiu.CMD_S_CardExchanger exchanger = new CMDXueLiu.CMD_S_CardExchanger();
				exchanger.Init(body);
				EventXueliuDisaptcher.ExchangeCardHandlerEvent(exchanger);
			}
			break;
		case (CmdStruct.MDM_GF_GAME, CmdStruct.SUB_S_QUEDING_HUANJIA):
			if (EventXueliuDisaptcher.QueDingHuanJiaEvent != null) {
				CMDXueLiu.CMD_S_QueDingHuanJia huanJia = new CMDXueLiu.CMD_S_QueDingHuanJia();
				huanJia.Init(body);
				EventXueliuDisaptcher.QueDingHuanJiaHandlerEvent(huanJia);
			}
			break;
		case (CmdStruct.MDM_GF_GAME, CmdStruct.SUB_S_EXCHANGE_RESULT):
			// Gated on exchangeCardResultEvent but handed to ExchangeCardHandlerEvent, the same
			// method as SUB_S_CARD_EXCHANGER, with the result record.
			if (EventXueliuDisaptcher.exchangeCardResultEvent != null) {
				CMDXueLiu.CMD_S_ExchangeCardResult exchangeResult = new CMDXueLiu.CMD_S_ExchangeCardResult();
				exchangeResult.Init(body);
				EventXueliuDisaptcher.ExchangeCardHandlerEvent(exchangeResult);
			}
			break;
		case (CmdStruct.MDM_GF_GAME, CmdStruct.SUB_S_GAME_START):
			if (EventXueliuDisaptcher.StartGameEvent != null) {
				CMDXueLiu.CMD_S_GameStart gameStart = new CMDXueLiu.CMD_S_GameStart();
				gameStart.Init(body);
				EventXueliuDisaptcher.StartGameHandlerEvent(gameStart);
			}
			break;
		case (CmdStruct.MDM_GF_GAME, CmdStruct.SUB_S_OUT_CARD):
			if (EventXueliuDisaptcher.OutDataEvent != null) {
				CMDXueLiu.CMD_S_OutCard outCard = new CMDXueLiu.CMD_S_OutCard();
				outCard.Init(body);
				EventXueliuDisaptcher.OutDataHandlerEvent(outCard);
			}
			break;
		case (CmdStruct.MDM_GF_GAME, CmdStruct.SUB_S_SEND_CARD):
			if (EventXueliuDisaptcher.SendDataEvent != null) {
				CMDXueLiu.CMD_S_SendCard sendCard = new CMDXueLiu.CMD_S_SendCard();
				sendCard.Init(body);
				EventXueliuDisaptcher.SendDataHandlerEvent(sendCard);
			}
			break;
		case (CmdStruct.MDM_GF_GAME, CmdStruct.SUB_S_OPERATE_NOTIFY):
			if (EventXueliuDisaptcher.OperateNotifyEvent != null) {
				CMDXueLiu.CMD_S_OperateNotify notify = new CMDXueLiu.CMD_S_OperateNotify();
				notify.Init(body);
				EventXueliuDisaptcher.OperateNotifyHandlerEvent(notify);
			}
			break;
		case (CmdStruct.MDM_GF_GAME, CmdStruct.SUB_S_OPERATE_RESULT):
			if (EventXueliuDisaptcher.OperateResultEvent != null) {
				CMDXueLiu.CMD_S_OperateResult operateResult = new CMDXueLiu.CMD_S_OperateResult();
				operateResult.Init(body);
				EventXueliuDisaptcher.OperateResultHandlerEvent(operateResult);
			}
			break;
		case (CmdStruct.MDM_GF_GAME, CmdStruct.SUB_S_NOTIFY_HU):
			if (EventXueliuDisaptcher.OperateHuCardEvent != null) {
				CMDXueLiu.CMD_S_NotifyUserHu userHu = new CMDXueLiu.CMD_S_NotifyUserHu();
				userHu.Init(body);
				EventXueliuDisaptcher.OperateUserHu(userHu);
			}
			break;
		case (CmdStruct.MDM_GF_GAME, CmdStruct.SUB_S_GAME_END):
			if (EventXueliuDisaptcher.GameEndEvent != null) {
				CMDXueLiu.CMD_S_GameEnd gameEnd = new CMDXueLiu.CMD_S_GameEnd();
				gameEnd.Init(body);
				EventXueliuDisaptcher.GameEndHandLerEvent(gameEnd);
			}
			break;
		case (CmdStruct.MDM_GF_GAME, CmdStruct.SUB_S_TRUSTEE):
			if (EventXueliuDisaptcher.userTrusteeHandler != null) {
				CMDXueLiu.CMD_S_Trustee trustee = new CMDXueLiu.CMD_S_Trustee();
				trustee.Init(body);
				EventXueliuDisaptcher.Trustee_User(trustee);
			}
			break;
		default:
			// The packet is only logged and its body discarded.
			Debug.Log("SocketManage: unknown command " + main + "/" + sub);
			break;
		}
	}

	/// <summary>
	/// The tailor room's table record as the table list shows it.
	/// </summary>
	private static TableData ToTableData(byte[] record) {
		// Each record field is copied one to one into the TableData that SRRoomManager reads.
		CMD_GR_TableInfo info = new CMD_GR_TableInfo();
		info.Init(record);
		TableData table = new TableData();
		table.Number = info.wTableID;
		table.GameKindID = info.wKindID;
		table.TableLock = info.cbTableLock;
		table.PlayStatus = info.cbPlayStatus;
		table.PeopleCount = info.cbPeopleCount;
		table.FreeChair = info.wFreeChair;
		return table;
	}
}
