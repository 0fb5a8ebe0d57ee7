/*
 * Fills a row of ting cards, each labelled with how many copies remain. While the object is
 * active, its widget is stretched to the size of TingCardList every frame.
 */
using UnityEngine;

public class TingCardData : MonoBehaviour {
	public GameObject bgmask;
	private static TingCardData _instance;

	public static TingCardData Instance
	{
		get{return _instance;}
	}
	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Each new instance replaces the stored one.
	/// </summary>
	void Awake()
	{
		_instance = this;
	}
	// Update is called once per frame
	void Update () {
		//根据听牌张数来判定显示大小
		if(gameObject.activeSelf == true)
		{
        // The width follows TingCardList, not the number of cards passed to AddCard.
        gameObject.GetComponent<UIWidget>().width = CardGroupManager.Instance.TingCardList.Count * XueLiuGlobal.P0_Del_Ting + 130;
		}
	}

	public void AddCard(int[] cardData)
	{
		while(transform.childCount != 0)
		{
			NGUITools.Destroy(transform.GetChild(0));
		}
		
		for(int i = 0;i < cardData.Length;i ++)
		{
			GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/TingCardPrefabs") as GameObject;
			temp = NGUITools.AddChild(gameObject,temp);
            temp.GetComponent<CardManager>().SetInfo(-114 - i * XueLiuGlobal.P0_Del_Ting, 10, false, 0, cardData[i]);
			//显示剩余张数
			int leftcount = CardGroupManager.Instance.CardCountList[cardData[i]];
			int sum = 0;
			for(int j = 0;j < CardGroupManager.Instance.CardIndexArray.Length ; j ++)
			{
				if(cardData[i] == CardGroupManager.Instance.CardIndexArray[j])
				{
					sum ++ ;
				}
			}
			leftcount = leftcount - sum;
			temp.transform.FindChild("TingCardCount").GetComponent<UILabel>().text = string.Empty;
			temp.transform.FindChild("TingCardCount").GetComponent<UILabel>().text =  leftcount.ToString();
		}
	}
}
