/*
 * Popup listing the TingList cards for a raised card, each with its remaining count prefixed by
 * "x". CardManager creates it on demand, and HideSelf destroys it.
 */
using UnityEngine;
using System.Collections.Generic;
public class TingListPanel : MonoBehaviour {
	public GameObject BG;
	private int Count;
	public static TingListPanel _instance;

	public static TingListPanel Instance
	{
		get{return _instance;}
	}

	void Awake()
	{
		if(_instance == null)
		{
			_instance = this;
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Recomputed every frame from the Count stored by SetInfo. x is half the width by integer
		// division; for example, Count 2 with a step of 50 gives width 328 and x 164.
		BG.GetComponent<UIWidget>().width = Count * XueLiuGlobal.P0_Del_Ting + 228;
        BG.transform.localPosition = new Vector3(BG.GetComponent<UIWidget>().width/2, BG.transform.localPosition.y, BG.transform.localPosition.z);
	}

	public void SetInfo(List<int> tingList)
	{
		Count = tingList.Count;
		while(BG.transform.childCount != 0)
		{
			NGUITools.Destroy(BG.transform.GetChild(0));
		}

		for(int i = 0;i < Count;i ++)
		{
			GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/TingCardPrefabs") as GameObject;
			temp = NGUITools.AddChild(BG,temp);
            temp.GetComponent<CardManager>().SetInfo(-220 - i * XueLiuGlobal.P0_Del_Ting , 14, false, 1, tingList[i]);
			//显示剩余张数
			int leftcount = CardGroupManager.Instance.CardCountList[tingList[i]];
			int sum = 0;
			for(int j = 0;j < CardGroupManager.Instance.CardIndexArray.Length ; j ++)
			{
				if(tingList[i] == CardGroupManager.Instance.CardIndexArray[j])
				{
					sum ++ ;
				}
			}
			leftcount = leftcount - sum;
			temp.transform.FindChild("TingCardCount").GetComponent<UILabel>().text = string.Empty;
			temp.transform.FindChild("TingCardCount").GetComponent<UILabel>().text = "x"+ leftcount.ToString();
		}
	}

	public void HideSelf()
	{
		// Destroys the whole panel object. MoveSelf creates a new one the next time it needs one.
		NGUITools.Destroy(gameObject);
	}
}
