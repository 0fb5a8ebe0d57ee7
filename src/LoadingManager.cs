using UnityEngine;

/// <summary>
/// The Loading scene: opens Global.loadSceneName.
/// </summary>
public class LoadingManager : MonoBehaviour {
	void Start() {
		Application.LoadLevel(Global.loadSceneName);
	}
}
