using UnityEngine;

/// <summary>
/// Tip bubble; setInfo does nothing yet.
/// </summary>
public class ChatTipManager : MonoBehaviour {
	public GameObject readySprite;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setInfo(string spritename,string label){
	}
}
