using UnityEngine;
using System.Collections;

/// <summary>
/// Shows and hides panels under the current scene's "UI Root": alerts, message boxes, loading,
/// system messages, the chat panel and the lobby groups.
/// </summary>
public class UIManage : MonoBehaviour {
	private static UIManage _instance;
	public static UIManage Instance {
		get { return _instance; }
	}

	private GameObject messageBox;
	private GameObject loading;

	void Awake() {
		_instance = this;
	}

	/// <summary>
	/// Instantiates the prefab at path under "UI Root" at once; the clone is named "<prefab>(Clone)".
	/// </summary>
	public GameObject ShowPanel(string path) {
		GameObject prefab = Resources.Load(path) as GameObject;
		return NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
	}

	public void HidePanel(GameObject panel) {
		NGUITools.Destroy(panel);
	}

	/// <summary>
	/// An alert with one button. With closeOnClick the button closes the alert; the callback, if
	/// any, runs after.
	/// </summary>
	public void ShowAlert(string title, string msg, bool closeOnClick, string buttonText, UIEventListener.VoidDelegate callback) {
		GameObject alert = ShowPanel("Prefabs/UI/Alert");
		SetText(alert.transform, "Title", title);
		SetText(alert.transform, "Message", msg);
		Transform button = alert.transform.FindChild("Button");
		SetText(button, "Label", buttonText);
		UIEventListener.Get(button.gameObject).onClick = delegate(GameObject go) {
			if (closeOnClick) {
				NGUITools.Destroy(alert);
			}
			if (callback != null) {
				callback(go);
			}
		};
	}

	/// <summary>
	/// One message box at a time ("MessageBox(Clone)"); either button closes it, then runs its
	/// callback if any.
	/// </summary>
	public void ShowMessageBox(string title, string msg, UIEventListener.VoidDelegate onOk, UIEventListener.VoidDelegate onCancel) {
		HideMessageBox();
		GameObject box = ShowPanel("Prefabs/UI/MessageBox");
		messageBox = box;
		SetText(box.transform, "Title", title);
		SetText(box.transform, "Message", msg);
		BindBoxButton(box, "OK", onOk);
		BindBoxButton(box, "Cancel", onCancel);
	}

	private void BindBoxButton(GameObject box, string name, UIEventListener.VoidDelegate callback) {
		UIEventListener.Get(box.transform.FindChild(name).gameObject).onClick = delegate(GameObject go) {
			NGUITools.Destroy(box);
			if (callback != null) {
				callback(go);
			}
		};
	}

	public void HideMessageBox() {
		if (messageBox != null) {
			NGUITools.Destroy(messageBox);
		}
		messageBox = null;
	}

	/// <summary>
	/// Shows the loading panel; it hides itself after the given seconds.
	/// </summary>
	public void ShowLoading(int seconds) {
		HideLoading();
		loading = ShowPanel("Prefabs/UI/Loading");
		Invoke("HideLoading", seconds);
	}

	public void HideLoading() {
		CancelInvoke("HideLoading");
		if (loading != null) {
			NGUITools.Destroy(loading);
		}
		loading = null;
	}

	/// <summary>
	/// Activates one lobby group (a child of "UI Root") and hides the other.
	/// </summary>
	public void ShowMainGroup(MainGroup group) {
		Transform root = GameObject.Find("UI Root").transform;
		Transform tailor = root.FindChild("TailorGroup");
		Transform match = root.FindChild("MatchGroup");
		if (tailor != null) {
			bool open = tailor.gameObject.activeSelf;
			tailor.gameObject.SetActive(group == MainGroup.TailorGroup);
			// Opened again (a refused seat closes the room socket): the tailor room is joined again.
			if (open && group == MainGroup.TailorGroup && SRRoomManager.Instance != null) {
				SRRoomManager.Instance.Join();
			}
		}
		if (match != null) {
			match.gameObject.SetActive(group == MainGroup.MatchGroup);
		}
	}

	public void ShowChatPanel() {
		ShowPanel("Prefabs/UI/Chat/ChatPanel");
	}

	/// <summary>
	/// A system message that disappears after five seconds.
	/// </summary>
	public void ShowSysMsg(string msg) {
		GameObject sysMsg = ShowPanel("Prefabs/UI/SysMsg");
		SetText(sysMsg.transform, "Message", msg);
		StartCoroutine(DestroyLater(sysMsg, 5f));
	}

	private IEnumerator DestroyLater(GameObject go, float seconds) {
		yield return new WaitForSeconds(seconds);
		if (go != null) {
			NGUITools.Destroy(go);
		}
	}

	private static void SetText(Transform parent, string child, string text) {
		parent.FindChild(child).GetComponent<UILabel>().text = text;
	}
}
