using UnityEngine;

/// <summary>
/// A match button of the lobby's MatchGroup: a click joins a match server of its type.
/// </summary>
public class MatchRoomItem : MonoBehaviour {
	public GameServerType type;

	void Start() {
		UIEventListener.Get(gameObject).onClick = OnSelfClick;
	}

	private void OnSelfClick(GameObject go) {
		MatchManager.Instance.JoinMatch(type);
	}
}
