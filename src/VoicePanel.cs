using UnityEngine;

/// <summary>
/// Voice setting panel: on saves "voice_contral" 0, off saves 1, then the table's voice button
/// follows it and the panel closes.
/// </summary>
public class VoicePanel : MonoBehaviour {
	public GameObject btn_On;
	public GameObject btn_Off;

	void Start() {
		UIEventListener.Get(btn_On).onClick = SetVoice;
		UIEventListener.Get(btn_Off).onClick = SetVoice;
	}

	private void SetVoice(GameObject btn) {
		int value = btn == btn_On ? 0 : 1;
		PlayerPrefs.SetInt("voice_contral", value);
		if (VoiceInstence.Instance != null) {
			VoiceInstence.Instance.VoiceContraler(value);
		}
		UIManage.Instance.HidePanel(gameObject);
	}
}
