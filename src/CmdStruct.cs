using System;
using System.IO;
using System.Text;

/// <summary>
/// Every (main, sub) command number of the wire, and the little-endian field helpers the protocol
/// structs share. A packet is: ushort size (whole packet), ushort main, ushort sub, then the body:
/// the struct's fields in order, no padding, bool 1 byte, fixed-length arrays and GBK zero-padded
/// strings. C = client, S = server (login server, room or table).
///
///  main/sub  dir   body                               meaning
///  101/1     C→S   CMD_GP_GetUserInfo                 login server: ask for my user info
///  101/2     S→C   CMD_GP_UserInfo                    login server: my user info (fills UserData)
///  101/3     C→S   CMD_GP_LowPro_Req                  login server: ask for the subsidy info
///  101/4     S→C   CMD_GP_LowPro_Info                 login server: subsidy info (gold, time)
///  101/5     C→S   CMD_GP_LowPro_Req                  login server: claim the subsidy
///  101/6     S→C   CMD_GP_LowPro_Return               login server: claim result (0 = granted)
///  201/100   S→C   GamePlayer                         room: logon finished; the logged-on user's record
///  201/101   S→C   CMD_GR_LogonError                  room: logon refused, or redirect (kind, server > 0)
///  201/102   C→S   CMD_GR_LogonByUserID               room: logon
///  202/100   S→C   GamePlayer                         room: a user's record (user come)
///  202/101   C→S   CMD_GR_UserSitReq                  room: sit (0xFFFF table/chair = any free seat);
///                                                     may end Size-33 (no password)
///  202/102   S→C   CMD_GR_UserStatus                  room: a user's status and seat
///  202/103   C→S   -                                  room: stand up
///  202/104   S→C   CMD_GR_UserScore                   room: a user's score
///  202/105   S→C   CMD_GR_LogonError                  room: sit failed (reason text)
///  202/106   C↔S   CMD_GR_UserChat                    room: chat, relayed to the table
///  203/100   S→C   CMD_GR_Message                     room: system message (type bits 4096/16384 close)
///  204/100   S→C   CMD_GR_TableInfo × n               tailor room: the whole table list
///  204/101   S→C   CMD_GR_TableInfo                   tailor room: one table changed
///  100/1     C→S   -                                  table: seated; send the option and the scene
///  100/2     C→S   -                                  table: ready
///  100/3     C→S   -                                  table: leave the game
///  100/100   S→C   CMD_GF_Option                      table: game status (before the scene)
///  100/101   S→C   CMDXueLiu.CMD_S_Status* by status  table: scene of the current phase
///  100/102   S→C   CMD_GF_GiftNotify                  table: a gift between two users
///  100/103   S→C   CMD_GF_BugleProperty               table: a bugle message
///  200/1     C→S   CMDXueLiu.CMD_C_OutCard            game: discard
///  200/2     C→S   CMDXueLiu.CMD_C_OperateCard        game: pass/peng/gang/hu
///  200/3     C→S   CMDXueLiu.CMD_C_XuanSanZhang       game: the three tiles to exchange
///  200/4     C→S   CMDXueLiu.CMD_C_Trustee            game: trustee on/off
///  200/100   S→C   CMDXueLiu.CMD_S_Banker             game: the banker
///  200/101   S→C   CMDXueLiu.CMD_S_QueDingPaiDun      game: dice for the wall
///  200/102   S→C   CMDXueLiu.CMD_S_HuanSanZhang       game: the deal, choose three tiles
///  200/103   S→C   CMDXueLiu.CMD_S_CardExchanger      game: a chair has chosen its three tiles
///  200/104   S→C   CMDXueLiu.CMD_S_QueDingHuanJia     game: dice for the exchange direction
///  200/105   S→C   CMDXueLiu.CMD_S_ExchangeCardResult game: the exchange is done
///  200/106   S→C   CMDXueLiu.CMD_S_GameStart          game: play starts (hand after the exchange)
///  200/107   S→C   CMDXueLiu.CMD_S_OutCard            game: a discard
///  200/108   S→C   CMDXueLiu.CMD_S_SendCard           game: a draw
///  200/109   S→C   CMDXueLiu.CMD_S_OperateNotify      game: operations offered to me
///  200/110   S→C   CMDXueLiu.CMD_S_OperateResult      game: an operation done
///  200/111   S→C   CMDXueLiu.CMD_S_NotifyUserHu       game: a win
///  200/112   S→C   CMDXueLiu.CMD_S_GameEnd            game: the round's end
///  200/113   S→C   CMDXueLiu.CMD_S_Trustee            game: a chair's trustee state
/// </summary>
public static class CmdStruct {
	public const int HeaderSize = 6;

	public const ushort MDM_GP_USER = 101;
	public const ushort SUB_GP_GET_USER_INFO = 1;
	public const ushort SUB_GP_USER_INFO = 2;
	public const ushort SUB_GP_GET_LOWPRO_INFO = 3;
	public const ushort SUB_GP_LOWPRO_INFO = 4;
	public const ushort SUB_GP_GET_LOWPRO = 5;
	public const ushort SUB_GP_LOWPRO_RETURN = 6;

	public const ushort MDM_GR_LOGON = 201;
	public const ushort SUB_GR_LOGON_FINISH = 100;
	public const ushort SUB_GR_LOGON_ERROR = 101;
	public const ushort SUB_GR_LOGON_USERID = 102;

	public const ushort MDM_GR_USER = 202;
	public const ushort SUB_GR_USER_COME = 100;
	public const ushort SUB_GR_USER_SIT_REQ = 101;
	public const ushort SUB_GR_USER_STATUS = 102;
	public const ushort SUB_GR_USER_STANDUP = 103;
	public const ushort SUB_GR_USER_SCORE = 104;
	public const ushort SUB_GR_SIT_FAILED = 105;
	public const ushort SUB_GR_USER_CHAT = 106;

	public const ushort MDM_GR_SYSTEM = 203;
	public const ushort SUB_GR_SYSTEM_MESSAGE = 100;

	public const ushort MDM_GR_STATUS = 204;
	public const ushort SUB_GR_TABLE_INFO = 100;
	public const ushort SUB_GR_TABLE_STATUS = 101;

	public const ushort MDM_GF_FRAME = 100;
	public const ushort SUB_GF_GAME_OPTION = 1;
	public const ushort SUB_GF_USER_READY = 2;
	public const ushort SUB_GF_LEFT_GAME = 3;
	public const ushort SUB_GF_OPTION = 100;
	public const ushort SUB_GF_SCENE = 101;
	public const ushort SUB_GF_GIFT_NOTIFY = 102;
	public const ushort SUB_GF_BUGLE = 103;

	public const ushort MDM_GF_GAME = 200;
	public const ushort SUB_C_OUT_CARD = 1;
	public const ushort SUB_C_OPERATE_CARD = 2;
	public const ushort SUB_C_XUAN_SAN_ZHANG = 3;
	public const ushort SUB_C_TRUSTEE = 4;
	public const ushort SUB_S_BANKER = 100;
	public const ushort SUB_S_QUEDING_PAIDUN = 101;
	public const ushort SUB_S_HUAN_SAN_ZHANG = 102;
	public const ushort SUB_S_CARD_EXCHANGER = 103;
	public const ushort SUB_S_QUEDING_HUANJIA = 104;
	public const ushort SUB_S_EXCHANGE_RESULT = 105;
	public const ushort SUB_S_GAME_START = 106;
	public const ushort SUB_S_OUT_CARD = 107;
	public const ushort SUB_S_SEND_CARD = 108;
	public const ushort SUB_S_OPERATE_NOTIFY = 109;
	public const ushort SUB_S_OPERATE_RESULT = 110;
	public const ushort SUB_S_NOTIFY_HU = 111;
	public const ushort SUB_S_GAME_END = 112;
	public const ushort SUB_S_TRUSTEE = 113;

	/// <summary>
	/// The data cut or zero-padded to size bytes (a short body padded to its struct's Size).
	/// </summary>
	public static byte[] PolishingStruct(byte[] data, int size) {
		byte[] result = new byte[size];
		Array.Copy(data, result, Math.Min(data.Length, size));
		return result;
	}

	/// <summary>
	/// GBK bytes of a string (no terminator).
	/// </summary>
	public static byte[] GetBytes(string text) {
		return Encoding.GetEncoding(936).GetBytes(text ?? string.Empty);
	}

	/// <summary>
	/// Little-endian reader over a struct's bytes.
	/// </summary>
	public static BinaryReader Reader(byte[] data) {
		return new BinaryReader(new MemoryStream(data));
	}

	/// <summary>
	/// Little-endian writer for a struct's bytes; Bytes() gives the result.
	/// </summary>
	public static BinaryWriter Writer() {
		return new BinaryWriter(new MemoryStream());
	}

	public static byte[] Bytes(this BinaryWriter w) {
		return ((MemoryStream)w.BaseStream).ToArray();
	}

	/// <summary>
	/// A fixed-length byte field: the value cut or zero-padded to len (null gives zeros).
	/// </summary>
	public static void Put(this BinaryWriter w, byte[] value, int len) {
		w.Write(PolishingStruct(value ?? new byte[0], len));
	}

	/// <summary>
	/// A fixed-length GBK string field, zero-padded to len.
	/// </summary>
	public static void Put(this BinaryWriter w, string value, int len) {
		w.Put(GetBytes(value), len);
	}

	public static void Put(this BinaryWriter w, ushort[] value, int count) {
		for (int i = 0; i < count; i++) {
			w.Write(value != null && i < value.Length ? value[i] : (ushort)0);
		}
	}

	public static void Put(this BinaryWriter w, long[] value, int count) {
		for (int i = 0; i < count; i++) {
			w.Write(value != null && i < value.Length ? value[i] : 0L);
		}
	}

	public static void Put(this BinaryWriter w, bool[] value, int count) {
		for (int i = 0; i < count; i++) {
			w.Write(value != null && i < value.Length && value[i]);
		}
	}

	/// <summary>
	/// A fixed-length GBK string field read up to its first 0.
	/// </summary>
	public static string ReadString(this BinaryReader r, int len) {
		return Utility.GetPlatfromEncodingString(r.ReadBytes(len));
	}

	public static ushort[] ReadUInt16s(this BinaryReader r, int count) {
		ushort[] value = new ushort[count];
		for (int i = 0; i < count; i++) {
			value[i] = r.ReadUInt16();
		}
		return value;
	}

	public static long[] ReadInt64s(this BinaryReader r, int count) {
		long[] value = new long[count];
		for (int i = 0; i < count; i++) {
			value[i] = r.ReadInt64();
		}
		return value;
	}

	public static bool[] ReadBools(this BinaryReader r, int count) {
		bool[] value = new bool[count];
		for (int i = 0; i < count; i++) {
			value[i] = r.ReadBoolean();
		}
		return value;
	}
}
