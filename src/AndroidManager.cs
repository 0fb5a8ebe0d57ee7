using UnityEngine;

public class AndroidManager : MonoBehaviour {
	
	/// <summary>
	/// Button that cancels auto-play. When left unassigned, Start wires nothing up.
	/// </summary>
	public GameObject RemoveTrueest;
	// Use this for initialization
	void Start () {
	
		if (RemoveTrueest != null) 
		{
			// Assigning onClick replaces any click handler already set on the button instead of
			// adding to it.
			UIEventListener.Get(RemoveTrueest).onClick = RemoveTrueestEvent;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Tells the server to turn auto-play off, then removes this overlay. The send happens first,
	/// so the message goes out even though the object is destroyed right after.
	/// </summary>
	public void RemoveTrueestEvent(GameObject btn)
	{	
	    SendUtils.SendTrustee (false);
		NGUITools.Destroy(this.gameObject);
	}
}
