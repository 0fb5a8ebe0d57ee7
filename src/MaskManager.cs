using UnityEngine;

/// <summary>
/// Places the mask background; the length argument is not used.
/// </summary>
public class MaskManager : MonoBehaviour {
	public GameObject maskbg;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// This sets the world position, not the local one, so x and y are in world units.
	/// </summary>
	public void setInfo(int Length,float x,float y)
	{
		//设置位置
		maskbg.transform.position = new Vector3(x,y,0);
	}
}
