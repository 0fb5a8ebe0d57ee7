using UnityEngine;

public class HuTip : MonoBehaviour {
    public GameObject lable;
	// Use this for initialization
	void Start () {
        // The tip removes itself after 3 seconds.
        StartCoroutine(Utility.Wait(3, HideSelf));
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void HideSelf()
    {
        NGUITools.Destroy(this.gameObject);
    }

    public void setLabelInfo(string tip)
    {
        lable.GetComponent<UILabel>().text = tip;
    }
}
