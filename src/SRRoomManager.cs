using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The lobby's tailor group: joins the tailor room when it opens and keeps one SRRoomItem row per
/// occupied table under Grid.
/// </summary>
public class SRRoomManager : MonoBehaviour {
	private static SRRoomManager _instance;
	public static SRRoomManager Instance {
		get { return _instance; }
	}

	public GameObject Grid;
	/// <summary>
	/// 1 once the player is seated and the table loads; table updates are then ignored.
	/// </summary>
	public int loadContral;

	void Awake() {
		_instance = this;
	}

	void Start() {
		Join();
	}

	/// <summary>
	/// Logs on to the tailor room, whose reply fills the table list.
	/// </summary>
	public void Join() {
		List<tagGameServer> list = RoomManager.Instance.GetServers(GameServerType.Tailor, (int)GameType.XueLiu);
		if (list.Count == 0) {
			UIManage.Instance.ShowAlert("提示", "未开启该类别房间", true, "确定", null);
			return;
		}
		tagGameServer server = list[0];
		RoomManager.Instance.serverType = server.wServerType;
		Global.serverType = server.wServerType;
		Global.isTailor = true;
		Global.currentGameType = GameType.XueLiu;
		SocketManage.Instance.CloseSoket();
		SocketManage.Instance.Connect(Utility.Int2IP((int)server.dwServerAddr), server.wServerPort);
		SocketManage.Instance.SendData((ushort)201, (ushort)102,
			RoomManager.Instance.LoginGameServerData(server.wKindID), true);
	}

	/// <summary>
	/// The whole table list after the room logon.
	/// </summary>
	public void SetTableList(List<TableData> tables) {
		while (Grid.transform.childCount != 0) {
			NGUITools.Destroy(Grid.transform.GetChild(0));
		}
		foreach (TableData table in tables) {
			if (table.PeopleCount > 0) {
				AddRow(table);
			}
		}
	}

	/// <summary>
	/// One table changed: its row is refreshed (an empty table drops it) or a row is added.
	/// </summary>
	public void UpdateTable(TableData table) {
		if (loadContral == 1) {
			return;
		}
		for (int i = 0; i < Grid.transform.childCount; i++) {
			SRRoomItem row = Grid.transform.GetChild(i).GetComponent<SRRoomItem>();
			if (row.tableData.Number == table.Number) {
				row.Setinfo(table);
				return;
			}
		}
		if (table.PeopleCount > 0) {
			AddRow(table);
		}
	}

	/// <summary>
	/// Puts the rows at consecutive positions, 80 apart.
	/// </summary>
	public void ResetGrid() {
		for (int i = 0; i < Grid.transform.childCount; i++) {
			Grid.transform.GetChild(i).localPosition = new Vector3(0, -i * 80, 0);
		}
	}

	private void AddRow(TableData table) {
		GameObject row = NGUITools.AddChild(Grid, Resources.Load("Prefabs/UI/Main/SRRoomItem") as GameObject);
		row.name = "Table" + (table.Number + 1);
		row.transform.localPosition = new Vector3(0, -(Grid.transform.childCount - 1) * 80, 0);
		row.GetComponent<SRRoomItem>().Setinfo(table);
	}
}
