/*
 * Represents one table entry in a room list. Setinfo fills its labels from a TableData, and a
 * click either sends a sit request for the table's free chair or, for a locked table, opens the
 * password panel. Capacity is 8 for game kind 10 and 4 otherwise, and a full table only shows an
 * alert.
 */
using UnityEngine;
using System;

public class SRRoomItem : MonoBehaviour {

	public GameObject TableID;
	public GameObject Rate;
	public GameObject Type;
	public GameObject People;
	public GameObject LockLogo;

	public TableData tableData;

	void Awake()
	{

	}

	// Use this for initialization
	void Start () {
		if (this.gameObject != null)
		{
			UIEventListener.Get(gameObject).onClick = SelfCallback;
		}
	}

	private void SelfCallback(GameObject bt){
		int pnum = 0;
		if(tableData.GameKindID != 10 ){
			pnum = 4;
		}else{
			pnum = 8;
		}
		
		// With kind 10, 8 or more people is full; with any other kind, 4 or more.
		if(tableData.PeopleCount >= pnum){
			UIManage.Instance.ShowAlert("提示","房间已满",true,"确定",null);
			return;
		}
		
		if(tableData.TableLock == 0)
		{
			// GameData is emptied before sitting so the seating handlers refill it.
			DataManager.Instance.GameData.ClearPlayer();
			//玩家动作信息
			CMD_GR_UserSitReq l_tempSitReq = new CMD_GR_UserSitReq();
			int l_length = 0;
			byte[] l_tablebytes = null;
			l_tempSitReq.wChairID = (ushort)tableData.FreeChair;
			l_tempSitReq.wTableID = (ushort)tableData.Number;
			// The password is empty, so cbPassLen is 0.
			l_tempSitReq.szTablePass = System.Text.Encoding.GetEncoding(936).GetBytes(string.Empty);
			l_tempSitReq.cbPassLen = (byte)l_tempSitReq.szTablePass.Length;
			byte[] l_tempBytes = l_tempSitReq.ToArray();
			// Only the leading Size - 33 bytes of the serialized request are sent.
			l_length = CMD_GR_UserSitReq.Size - 33;
			l_tablebytes = new byte[l_length];
			Memory.CopyMemory(l_tempBytes , 0 , l_tablebytes , 0 ,  l_length);
			Debug.Log ("请求上桌 椅子号："+tableData.FreeChair );

			SocketManage.Instance.SendData((ushort)202,(ushort)101,l_tablebytes , true);
		} else {
			UIManage.Instance.ShowPanel("Prefabs/UI/Main/InputPassword");
			// The panel receives the table number and free chair to build its own request.
			if(InputPassWord.Instance!=null){
				InputPassWord.Instance.SetInfo(tableData.Number,tableData.FreeChair);
			}
		}
	}

	public void Setinfo(TableData tdata)
	{
		// A table with no people destroys its entry and asks SRRoomManager to rebuild the grid;
		// the fields below are still set on this object.
		if(tdata.PeopleCount <= 0){
			NGUITools.Destroy(this.gameObject);
			SRRoomManager.Instance.ResetGrid();
		}
		tableData = tdata;	
		// Number is zero-based, so table 0 shows as 1.
		TableID.GetComponent<UILabel>().text = (tableData.Number + 1).ToString() ;
		// Kind 10 tables hold 8 players, all others 4, as in SelfCallback.
		People.GetComponent<UILabel>().text =  tableData.PeopleCount.ToString() + "/" + (tableData.GameKindID != 10 ? 4 : 8);
		if(tdata.TableLock == 1){
			LockLogo.GetComponent<UISprite>().spriteName = "room_lock_logo";
		}else{
			LockLogo.GetComponent<UISprite>().spriteName = string.Empty;
		}
		Type.GetComponent<UILabel>().text = "血流";
	}

}
