using UnityEngine;

/// <summary>
/// The start: keeps the managers object, asks for the user's info and opens Main once it is here.
/// </summary>
public class StartManager : MonoBehaviour {
	private bool mainLoaded;

	void Start() {
		DontDestroyOnLoad(gameObject);
		DataManager.Instance.RequestUserInfo();
	}

	void Update() {
		if (!mainLoaded && !string.IsNullOrEmpty(DataManager.Instance.UserData.dtp_user_accounts)) {
			mainLoaded = true;
			Application.LoadLevel("Main");
		}
	}
}
