using UnityEngine;

/// <summary>
/// A gift prop flying from the sender's face to Global.TargetPosition in one second, then gone.
/// </summary>
public class PropItem : MonoBehaviour {
	private Vector3 from;
	private float elapsed;
	private bool flying;

	/// <summary>
	/// Shows the gift (1001 rose, 1002 thumb, 1003 shoes, 1004 bomb) and starts the flight from
	/// the current position.
	/// </summary>
	public void setInfo(int giftId) {
		string sprite;
		switch (giftId) {
		case 1001:
			sprite = "prop_rose";
			break;
		case 1002:
			sprite = "prop_thumb";
			break;
		case 1003:
			sprite = "prop_shoes";
			break;
		default:
			sprite = "prop_bomb";
			break;
		}
		GetComponent<UISprite>().spriteName = sprite;
		from = transform.position;
		elapsed = 0;
		flying = true;
	}

	void Update() {
		if (!flying) {
			return;
		}
		elapsed += Time.deltaTime;
		float t = elapsed < 1f ? elapsed : 1f;
		Vector3 to = Global.TargetPosition;
		transform.position = new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
		if (t >= 1f) {
			flying = false;
			NGUITools.Destroy(gameObject);
		}
	}
}
