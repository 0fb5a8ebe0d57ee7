/*
 * Resizes this object's UIWidget every frame to fit its child count: width for seats 0 and 2,
 * height for seats 1 and 3, using the per-tile sizes in XueLiuGlobal.
 */
using UnityEngine;

public class HUBGManage : MonoBehaviour
{
    public int player = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (this.player == 0)
        {
            this.gameObject.GetComponent<UIWidget>().width = this.gameObject.transform.childCount * XueLiuGlobal.P0_Del_Hu_W + 29;
        }
        if (this.player == 1)
        {
            this.gameObject.GetComponent<UIWidget>().height = this.gameObject.transform.childCount * XueLiuGlobal.P13_Del_Hu_W + 14 + 23;
        }
        // Seat 2 stops resizing at 6 children and keeps its last width; e.g. 5 children give
        // 5*67+37 = 372.
        if (this.player == 2)
        {
            if (this.gameObject.transform.childCount < 6)
            {
                this.gameObject.GetComponent<UIWidget>().width = this.gameObject.transform.childCount * XueLiuGlobal.P0_Del_Hu_W + 14 + 23;
            }
        }
        if (this.player == 3)
        {
            this.gameObject.GetComponent<UIWidget>().height = this.gameObject.transform.childCount * XueLiuGlobal.P13_Del_Hu_W + 30;
        }
	}
}
