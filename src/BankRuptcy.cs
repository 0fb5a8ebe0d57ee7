using UnityEngine;

/// <summary>
/// Bankruptcy panel: the subsidy gold and the time to wait before it can be claimed.
/// </summary>
public class BankRuptcy : MonoBehaviour {
	public UILabel goldLabel;
	public UILabel timeLabel;
	public GameObject btn_Close;

	void Start() {
		UIEventListener.Get(btn_Close).onClick = CloseEvent;
	}

	/// <summary>
	/// time is in seconds; type is the game whose room needs the coins.
	/// </summary>
	public void SetLowPInfo(long gold, int time, GameType type) {
		goldLabel.text = "低保：" + gold + "金币";
		timeLabel.text = "请在" + time + "秒后领取";
	}

	private void CloseEvent(GameObject btn) {
		UIManage.Instance.HidePanel(gameObject);
	}
}
