using UnityEngine;
using System.Text;

/// <summary>
/// Password panel of a locked tailor table: a keypad types the password, OK asks for the seat.
/// </summary>
public class InputPassWord : MonoBehaviour {
	private static InputPassWord _instance;
	public static InputPassWord Instance {
		get { return _instance; }
	}

	public UILabel passwordLabel;
	/// <summary>
	/// Keypad buttons; a button's name is the digit it types, "Del" deletes the last one.
	/// </summary>
	public GameObject[] keys;
	public GameObject btn_OK;
	public GameObject btn_Cancel;

	private int tableId;
	private int chairId;
	private string password = string.Empty;

	void Awake() {
		_instance = this;
	}

	void Start() {
		foreach (GameObject key in keys) {
			UIEventListener.Get(key).onClick = KeyEvent;
		}
		UIEventListener.Get(btn_OK).onClick = OkEvent;
		UIEventListener.Get(btn_Cancel).onClick = CancelEvent;
	}

	public void SetInfo(int table, int chair) {
		tableId = table;
		chairId = chair;
	}

	private void KeyEvent(GameObject key) {
		if (key.name == "Del") {
			if (password.Length > 0) {
				password = password.Substring(0, password.Length - 1);
			}
		} else if (password.Length < 32) {
			password += key.name;
		}
		passwordLabel.text = password;
	}

	private void OkEvent(GameObject btn) {
		CMD_GR_UserSitReq sitReq = new CMD_GR_UserSitReq();
		sitReq.wTableID = (ushort)tableId;
		sitReq.wChairID = (ushort)chairId;
		sitReq.szTablePass = Encoding.GetEncoding(936).GetBytes(password);
		sitReq.cbPassLen = (byte)sitReq.szTablePass.Length;
		SocketManage.Instance.SendData((ushort)202, (ushort)101, sitReq.ToArray(), true);
		UIManage.Instance.HidePanel(gameObject);
	}

	private void CancelEvent(GameObject btn) {
		UIManage.Instance.HidePanel(gameObject);
	}
}
