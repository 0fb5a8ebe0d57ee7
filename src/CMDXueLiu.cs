using System.IO;

/// <summary>
/// The XueLiu game's messages (main 200, numbers in CmdStruct) and the scenes sent after
/// CMD_GF_Option. Chair arrays have 4 entries; a hand holds at most 14 tiles.
/// </summary>
public class CMDXueLiu {
	/// <summary>
	/// One meld: kind (8 peng, 32 gang) and its tile.
	/// </summary>
	public struct CMD_WeaveItem {
		public byte cbWeaveKind;
		public byte cbCenterCard;
	}

	/// <summary>
	/// The banker of the round.
	/// </summary>
	public struct CMD_S_Banker {
		public ushort wBankerUser;

		public void Init(byte[] data) {
			wBankerUser = CmdStruct.Reader(data).ReadUInt16();
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(wBankerUser);
			return w.Bytes();
		}
	}

	/// <summary>
	/// Dice for the wall: the point is the high byte of wSiceCount; the phase lasts
	/// cbQueDingPaiDunTime seconds.
	/// </summary>
	public struct CMD_S_QueDingPaiDun {
		public ushort wSiceCount;
		public byte cbQueDingPaiDunTime;

		public void Init(byte[] data) {
			BinaryReader r = CmdStruct.Reader(data);
			wSiceCount = r.ReadUInt16();
			cbQueDingPaiDunTime = r.ReadByte();
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(wSiceCount);
			w.Write(cbQueDingPaiDunTime);
			return w.Bytes();
		}
	}

	/// <summary>
	/// The deal (banker 14 tiles, others 13); three tiles are then chosen for the exchange.
	/// </summary>
	public struct CMD_S_HuanSanZhang {
		public byte cbCardCount;
		public byte[] cbCardData;

		public void Init(byte[] data) {
			BinaryReader r = CmdStruct.Reader(data);
			cbCardCount = r.ReadByte();
			cbCardData = r.ReadBytes(14);
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(cbCardCount);
			w.Put(cbCardData, 14);
			return w.Bytes();
		}
	}

	/// <summary>
	/// A chair has chosen its three tiles.
	/// </summary>
	public struct CMD_S_CardExchanger {
		public ushort wChairID;

		public void Init(byte[] data) {
			wChairID = CmdStruct.Reader(data).ReadUInt16();
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(wChairID);
			return w.Bytes();
		}
	}

	/// <summary>
	/// Dice for the exchange direction (point 1-2, 5-6, 3-4); the phase lasts
	/// cbQueDingHuanJiaTime seconds.
	/// </summary>
	public struct CMD_S_QueDingHuanJia {
		public ushort wSiceCount;
		public byte cbQueDingHuanJiaTime;

		public void Init(byte[] data) {
			BinaryReader r = CmdStruct.Reader(data);
			wSiceCount = r.ReadUInt16();
			cbQueDingHuanJiaTime = r.ReadByte();
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(wSiceCount);
			w.Write(cbQueDingHuanJiaTime);
			return w.Bytes();
		}
	}

	/// <summary>
	/// The exchange is done (the new hand comes with CMD_S_GameStart).
	/// </summary>
	public struct CMD_S_ExchangeCardResult {
		public ushort wSiceCount;

		public void Init(byte[] data) {
			wSiceCount = CmdStruct.Reader(data).ReadUInt16();
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(wSiceCount);
			return w.Bytes();
		}
	}

	/// <summary>
	/// Play starts: the hand after the exchange, the banker, and the banker's offered actions.
	/// </summary>
	public struct CMD_S_GameStart {
		public long lCellScore;
		public ushort wBankerUser;
		public ushort wCurrentUser;
		public byte cbUserAction;
		public byte cbActionCard;
		public byte[] cbCardData;

		public void Init(byte[] data) {
			BinaryReader r = CmdStruct.Reader(data);
			lCellScore = r.ReadInt64();
			wBankerUser = r.ReadUInt16();
			wCurrentUser = r.ReadUInt16();
			cbUserAction = r.ReadByte();
			cbActionCard = r.ReadByte();
			cbCardData = r.ReadBytes(14);
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(lCellScore);
			w.Write(wBankerUser);
			w.Write(wCurrentUser);
			w.Write(cbUserAction);
			w.Write(cbActionCard);
			w.Put(cbCardData, 14);
			return w.Bytes();
		}
	}

	/// <summary>
	/// A discard.
	/// </summary>
	public struct CMD_S_OutCard {
		public ushort wOutCardUser;
		public byte cbOutCardData;

		public void Init(byte[] data) {
			BinaryReader r = CmdStruct.Reader(data);
			wOutCardUser = r.ReadUInt16();
			cbOutCardData = r.ReadByte();
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(wOutCardUser);
			w.Write(cbOutCardData);
			return w.Bytes();
		}
	}

	/// <summary>
	/// A draw; the tile and the offered actions are only filled for the drawing chair.
	/// </summary>
	public struct CMD_S_SendCard {
		public ushort wCurrentUser;
		public byte cbCardData;
		public byte cbActionMask;
		public bool bIsGang;

		public void Init(byte[] data) {
			BinaryReader r = CmdStruct.Reader(data);
			wCurrentUser = r.ReadUInt16();
			cbCardData = r.ReadByte();
			cbActionMask = r.ReadByte();
			bIsGang = r.ReadBoolean();
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(wCurrentUser);
			w.Write(cbCardData);
			w.Write(cbActionMask);
			w.Write(bIsGang);
			return w.Bytes();
		}
	}

	/// <summary>
	/// Operations offered to me (mask 8 peng, 32 gang, 64 hu) on a tile.
	/// </summary>
	public struct CMD_S_OperateNotify {
		public byte cbActionMask;
		public byte cbActionCard;

		public void Init(byte[] data) {
			BinaryReader r = CmdStruct.Reader(data);
			cbActionMask = r.ReadByte();
			cbActionCard = r.ReadByte();
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(cbActionMask);
			w.Write(cbActionCard);
			return w.Bytes();
		}
	}

	/// <summary>
	/// An operation done: who, from whom, which code (8 peng, 32 gang) on which tile.
	/// </summary>
	public struct CMD_S_OperateResult {
		public ushort wOperateUser;
		public ushort wProvideUser;
		public byte cbOperateCode;
		public byte cbOperateCard;

		public void Init(byte[] data) {
			BinaryReader r = CmdStruct.Reader(data);
			wOperateUser = r.ReadUInt16();
			wProvideUser = r.ReadUInt16();
			cbOperateCode = r.ReadByte();
			cbOperateCard = r.ReadByte();
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(wOperateUser);
			w.Write(wProvideUser);
			w.Write(cbOperateCode);
			w.Write(cbOperateCard);
			return w.Bytes();
		}
	}

	/// <summary>
	/// A win: winner, provider (the winner on a self-draw), the tile, and per chair whether it won,
	/// its score change and its hu kind (256, 768, 1536, 2304).
	/// </summary>
	public struct CMD_S_NotifyUserHu {
		public ushort wHuUser;
		public ushort wProvideUser;
		public byte cbChiHuCard;
		public bool bRobingGangHU;
		public bool[] bWinUser;
		public long[] lHuScore;
		public ushort[] wChiHuKind;

		public void Init(byte[] data) {
			BinaryReader r = CmdStruct.Reader(data);
			wHuUser = r.ReadUInt16();
			wProvideUser = r.ReadUInt16();
			cbChiHuCard = r.ReadByte();
			bRobingGangHU = r.ReadBoolean();
			bWinUser = r.ReadBools(4);
			lHuScore = r.ReadInt64s(4);
			wChiHuKind = r.ReadUInt16s(4);
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(wHuUser);
			w.Write(wProvideUser);
			w.Write(cbChiHuCard);
			w.Write(bRobingGangHU);
			w.Put(bWinUser, 4);
			w.Put(lHuScore, 4);
			w.Put(wChiHuKind, 4);
			return w.Bytes();
		}
	}

	/// <summary>
	/// The round's end: scores, tax, and every hand (14 slots per chair).
	/// </summary>
	public struct CMD_S_GameEnd {
		public long[] lGameScore;
		public long lTax;
		public byte[] cbCardCount;
		public byte[] cbCardData;

		public void Init(byte[] data) {
			BinaryReader r = CmdStruct.Reader(data);
			lGameScore = r.ReadInt64s(4);
			lTax = r.ReadInt64();
			cbCardCount = r.ReadBytes(4);
			cbCardData = r.ReadBytes(56);
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Put(lGameScore, 4);
			w.Write(lTax);
			w.Put(cbCardCount, 4);
			w.Put(cbCardData, 56);
			return w.Bytes();
		}
	}

	/// <summary>
	/// A chair's trustee state.
	/// </summary>
	public struct CMD_S_Trustee {
		public ushort wChairID;
		public bool bTrustee;

		public void Init(byte[] data) {
			BinaryReader r = CmdStruct.Reader(data);
			wChairID = r.ReadUInt16();
			bTrustee = r.ReadBoolean();
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(wChairID);
			w.Write(bTrustee);
			return w.Bytes();
		}
	}

	/// <summary>
	/// Scene while nobody plays.
	/// </summary>
	public struct CMD_S_StatusFree {
		public long lCellScore;

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(lCellScore);
			return w.Bytes();
		}
	}

	/// <summary>
	/// Scene of the wall dice phase.
	/// </summary>
	public struct CMD_S_StatusQueDingPaiDun {
		public ushort wBankerUser;
		public ushort wSiceCount;
		public byte cbQueDingPaiDunTime;

		public void Init(byte[] data) {
			BinaryReader r = CmdStruct.Reader(data);
			wBankerUser = r.ReadUInt16();
			wSiceCount = r.ReadUInt16();
			cbQueDingPaiDunTime = r.ReadByte();
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(wBankerUser);
			w.Write(wSiceCount);
			w.Write(cbQueDingPaiDunTime);
			return w.Bytes();
		}
	}

	/// <summary>
	/// Scene while the three tiles are chosen: my dealt hand.
	/// </summary>
	public struct CMD_S_StatusXuanSanZhang {
		public ushort wBankerUser;
		public ushort wCurrentUser;
		public ushort wSiceCount;
		public byte cbCardCount;
		public byte[] cbCardData;

		public void Init(byte[] data) {
			BinaryReader r = CmdStruct.Reader(data);
			wBankerUser = r.ReadUInt16();
			wCurrentUser = r.ReadUInt16();
			wSiceCount = r.ReadUInt16();
			cbCardCount = r.ReadByte();
			cbCardData = r.ReadBytes(14);
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(wBankerUser);
			w.Write(wCurrentUser);
			w.Write(wSiceCount);
			w.Write(cbCardCount);
			w.Put(cbCardData, 14);
			return w.Bytes();
		}
	}

	/// <summary>
	/// Scene of the exchange direction dice: my hand, still holding the three chosen tiles.
	/// </summary>
	public struct CMD_S_StatusQueDingHuanJia {
		public ushort wBankerUser;
		public ushort wCurrentUser;
		public ushort wSiceCount;
		public byte cbQueDingHuanJiaTime;
		public byte cbCardCount;
		public byte[] cbCardData;

		public void Init(byte[] data) {
			BinaryReader r = CmdStruct.Reader(data);
			wBankerUser = r.ReadUInt16();
			wCurrentUser = r.ReadUInt16();
			wSiceCount = r.ReadUInt16();
			cbQueDingHuanJiaTime = r.ReadByte();
			cbCardCount = r.ReadByte();
			cbCardData = r.ReadBytes(14);
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(wBankerUser);
			w.Write(wCurrentUser);
			w.Write(wSiceCount);
			w.Write(cbQueDingHuanJiaTime);
			w.Write(cbCardCount);
			w.Put(cbCardData, 14);
			return w.Bytes();
		}
	}

	/// <summary>
	/// Scene of play: my hand, every chair's melds (4 per chair) and discards (55 per chair), the
	/// turn and my offered actions.
	/// </summary>
	public struct CMD_S_StatusPlay {
		public long lCellScore;
		public ushort wBankerUser;
		public ushort wCurrentUser;
		public ushort wSiceCount;
		public byte cbActionCard;
		public byte cbActionMask;
		public byte cbSendCardData;
		public bool bHaveHu;
		public byte cbCardCount;
		public byte[] cbCardData;
		public byte[] cbWeaveCount;
		public CMD_WeaveItem[] WeaveItemArray;
		public byte[] cbDiscardCount;
		public byte[] cbDiscardCard;

		public void Init(byte[] data) {
			BinaryReader r = CmdStruct.Reader(data);
			lCellScore = r.ReadInt64();
			wBankerUser = r.ReadUInt16();
			wCurrentUser = r.ReadUInt16();
			wSiceCount = r.ReadUInt16();
			cbActionCard = r.ReadByte();
			cbActionMask = r.ReadByte();
			cbSendCardData = r.ReadByte();
			bHaveHu = r.ReadBoolean();
			cbCardCount = r.ReadByte();
			cbCardData = r.ReadBytes(14);
			cbWeaveCount = r.ReadBytes(4);
			WeaveItemArray = new CMD_WeaveItem[16];
			for (int i = 0; i < 16; i++) {
				WeaveItemArray[i].cbWeaveKind = r.ReadByte();
				WeaveItemArray[i].cbCenterCard = r.ReadByte();
			}
			cbDiscardCount = r.ReadBytes(4);
			cbDiscardCard = r.ReadBytes(220);
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(lCellScore);
			w.Write(wBankerUser);
			w.Write(wCurrentUser);
			w.Write(wSiceCount);
			w.Write(cbActionCard);
			w.Write(cbActionMask);
			w.Write(cbSendCardData);
			w.Write(bHaveHu);
			w.Write(cbCardCount);
			w.Put(cbCardData, 14);
			w.Put(cbWeaveCount, 4);
			for (int i = 0; i < 16; i++) {
				CMD_WeaveItem item = WeaveItemArray != null && i < WeaveItemArray.Length ? WeaveItemArray[i] : new CMD_WeaveItem();
				w.Write(item.cbWeaveKind);
				w.Write(item.cbCenterCard);
			}
			w.Put(cbDiscardCount, 4);
			w.Put(cbDiscardCard, 220);
			return w.Bytes();
		}
	}

	/// <summary>
	/// Client: discard a tile.
	/// </summary>
	public struct CMD_C_OutCard {
		public byte cbCardData;

		public void Init(byte[] data) {
			cbCardData = CmdStruct.Reader(data).ReadByte();
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(cbCardData);
			return w.Bytes();
		}
	}

	/// <summary>
	/// Client: answer an offer (0 pass, 8 peng, 32 gang, 64 hu) on a tile.
	/// </summary>
	public struct CMD_C_OperateCard {
		public byte cbOperateCode;
		public byte cbOperateCard;

		public void Init(byte[] data) {
			BinaryReader r = CmdStruct.Reader(data);
			cbOperateCode = r.ReadByte();
			cbOperateCard = r.ReadByte();
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(cbOperateCode);
			w.Write(cbOperateCard);
			return w.Bytes();
		}
	}

	/// <summary>
	/// Client: the three tiles given in the exchange.
	/// </summary>
	public struct CMD_C_XuanSanZhang {
		public byte[] cbCardData;

		public void Init(byte[] data) {
			cbCardData = CmdStruct.Reader(data).ReadBytes(3);
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Put(cbCardData, 3);
			return w.Bytes();
		}
	}

	/// <summary>
	/// Client: trustee on or off.
	/// </summary>
	public struct CMD_C_Trustee {
		public bool bTrustee;

		public void Init(byte[] data) {
			bTrustee = CmdStruct.Reader(data).ReadBoolean();
		}

		public byte[] ToArray() {
			BinaryWriter w = CmdStruct.Writer();
			w.Write(bTrustee);
			return w.Bytes();
		}
	}
}
