using UnityEngine;

/// <summary>
/// Quick-chat panel: one button per phrase; a click sends "[i]" and closes the panel.
/// </summary>
public class GameChatPanelManager : MonoBehaviour {
	/// <summary>
	/// The phrases; the receiver finds the index as the second character of "[i]".
	/// </summary>
	public static string[] esaychat = {
		"大家好，祝各位好运！",
		"快点出牌吧，别磨蹭了！",
		"这把牌真不错！",
		"胡了，手气不错！",
		"又点炮了，真倒霉。",
		"稍等一下，我马上回来。",
		"网络有点卡，请见谅。",
		"打得好，佩服佩服！",
		"再来一局怎么样？",
		"先走了，下次再玩！"
	};

	/// <summary>
	/// Phrase buttons in order, each with a UILabel child "Label".
	/// </summary>
	public GameObject[] phrases;
	public GameObject btn_Close;

	void Start() {
		for (int i = 0; i < phrases.Length; i++) {
			phrases[i].transform.FindChild("Label").GetComponent<UILabel>().text = esaychat[i];
			UIEventListener.Get(phrases[i]).onClick = PhraseEvent;
		}
		UIEventListener.Get(btn_Close).onClick = CloseEvent;
	}

	private void PhraseEvent(GameObject btn) {
		SendUtils.SendUserChat("[" + System.Array.IndexOf(phrases, btn) + "]");
		UIManage.Instance.HidePanel(gameObject);
	}

	private void CloseEvent(GameObject btn) {
		UIManage.Instance.HidePanel(gameObject);
	}
}
