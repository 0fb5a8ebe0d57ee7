/*
 * Builds the four card walls and removes cards from them as dealing proceeds. Upset clears the
 * walls and rebuilds 26 cards left and right and 28 top and bottom, paired in stacks of two.
 * SetInfo stores a starting point and a seat. SendAllCard turns them into a running position sit
 * over 1 to 108 and removes 53 cards, and each later SendCard removes one more. ConnectAgain
 * replays this when a game is restored.
 */
using UnityEngine;

public class PaidunManager : MonoBehaviour {
	public static PaidunManager _instance;
	public GameObject Paudun0;
	public GameObject Paudun1;
	public GameObject Paudun2;
	public GameObject Paudun3;
	private int sit = 1;
	private int Point = 1;
	private int Player;
	private int count = 0;//统计已经发送的牌数量
    public static PaidunManager Instance
    {
        get
        {
            return _instance;
        }
    }
    void Awake()
    {
        // The first instance wins, and later ones leave Instance unchanged.
        if(_instance == null)
        {
            _instance = this;
        }
    }
	// Use this for initialization
	void Start () {
		Upset();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnGUI()
	{
	}

	public void Upset()
	{
		ClearCard();
		UpsetLeft();
		UpsetRight();
		UpsetTop();
		UpsetMine();
	}

	private void ClearCard()
	{
		while(Paudun1.transform.childCount != 0)
          {
              NGUITools.Destroy(Paudun1.transform.GetChild(0));
          }
		  while(Paudun2.transform.childCount != 0)
		  {
			  NGUITools.Destroy(Paudun2.transform.GetChild(0));
		  }
		  while(Paudun3.transform.childCount != 0)
		  {
			  NGUITools.Destroy(Paudun3.transform.GetChild(0));
		  }
		  while(Paudun0.transform.childCount != 0)
		  {
			  NGUITools.Destroy(Paudun0.transform.GetChild(0));
		  }
	}

	private void UpsetLeft()
	{
		for(int i = 0;i < 26  ;i ++)
		{
			GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/Paidun/PaidunCard1") as GameObject;
			temp = NGUITools.AddChild(Paudun1,temp);
			float y =  GetY1(i);
			temp.transform.localPosition = new Vector3(0,y,0);
			// Depths run 0, -1, -2 and so on, so earlier cards draw above later ones.
			temp.GetComponent<UISprite>().depth = -i;
		}
	}

	private void UpsetRight()
	{
		for(int i = 0;i < 26;i ++)
		{
			GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/Paidun/PaidunCard3") as GameObject;
			temp = NGUITools.AddChild(Paudun3,temp);
			float y = GetY3(i);
			temp.transform.localPosition = new Vector3(0,y,0);
			// Even entries get a positive depth growing with i and odd entries a negative one, so
			// every even card draws above every odd card.
			if(i % 2 == 0)
			{
				temp.GetComponent<UISprite>().depth = i;			
			}
			else
			{
				temp.GetComponent<UISprite>().depth = -i;	
			}
		}
	}

	private void UpsetTop()
	{
		for(int i = 0;i < 28;i ++)
		{
			GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/Paidun/PaidunCard2") as GameObject;
			temp = NGUITools.AddChild(Paudun2,temp);
			float x = GetX2(i);
			// Even entries are lifted by P02_Del_Paidun1 above their odd partner, which shares the
			// same x.
			float y = i % 2 == 0 ?XueLiuGlobal.P02_Del_Paidun1 : 0;
			temp.transform.localPosition = new Vector3(x,y,0);
			temp.GetComponent<UISprite>().depth = -i;
		}
	}

	private void UpsetMine()
	{
		for(int i = 0;i < 28;i ++)
		{
			GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/Paidun/PaidunCard0") as GameObject;
			temp = NGUITools.AddChild(Paudun0,temp);
			float x = GetX0(i);
			float y = i % 2 == 0 ?XueLiuGlobal.P02_Del_Paidun1 : 0;
			temp.transform.localPosition = new Vector3(x,y,0);
			temp.GetComponent<UISprite>().depth = -i;
		}
	}

	/******************************
	* 发牌起始位置
	*1 433
	*2 163
	*3 298
	*4 568
	*104张牌 发牌后牌堆  0 28 1 26 2 28 3 26
	*
	*
	******************************/
	//定义起始位置
	public void SendAllCard()
	{
		count = 0;
		if(Player == 2)
		{
			// sit is the block start plus Point * 2; the blocks start at 1, 29, 55 and 83 for
			// Player 0 to 3. Example: Player 1 with Point 3 gives sit 35. A Player outside 0 to 3
			// keeps the previous sit.
			sit = 55 + Point * 2;
		}
		if(Player == 0)
		{
			sit = 1 + Point * 2;
		}
		if(Player == 1)
		{
			sit = 29 + Point * 2;
		}
		if(Player == 3)
		{
			sit = 83 + Point * 2;
		}
		for(int i = 0;i < 53;i ++)
		{
			SendCard();
		}
	}

	public void SendCard()
	{
		// The ranges match the wall sizes: 1 to 28 is Paudun0, 29 to 54 Paudun1, 55 to 82 Paudun2
		// and 83 to 108 Paudun3. Inside the start wall, for the first 51 calls after SendAllCard
		// (count 0 to 50), the card at Point * 2 is removed. Otherwise child 0 goes. Example:
		// Player 1 with Point 3 removes Paudun1 child 6 while more than 6 remain.
		if(sit >= 1&&sit <= 28)
		{
			if(Player == 0 && count <= 50)
			{
				if(Paudun0.transform.childCount > Point * 2)
				NGUITools.Destroy(Paudun0.transform.GetChild(Point * 2));	
			}
			else if(Paudun0.transform.childCount > 0)
			NGUITools.Destroy(Paudun0.transform.GetChild(0));
		}
		
		if(sit >= 29&&sit <= 54)
		{
			if(Player == 1 && count <= 50)
			{
				if(Paudun1.transform.childCount > Point * 2)
				NGUITools.Destroy(Paudun1.transform.GetChild(Point * 2));	
			}
			else if(Paudun1.transform.childCount > 0)
			NGUITools.Destroy(Paudun1.transform.GetChild(0));		
		}
		
		if(sit >= 55&&sit <= 82)
		{
			if(Player == 2 && count <= 50)
			{
				if(Paudun2.transform.childCount > Point * 2)
				NGUITools.Destroy(Paudun2.transform.GetChild(Point * 2));	
			}
			else if(Paudun2.transform.childCount > 0)
			NGUITools.Destroy(Paudun2.transform.GetChild(0));		
		}
		
		if(sit >= 83&&sit <= 108)
		{
			if(Player == 3 && count <= 50)
			{
				if(Paudun3.transform.childCount > Point * 2)
				NGUITools.Destroy(Paudun3.transform.GetChild(Point * 2));	
			}
			else if(Paudun3.transform.childCount > 0)
			NGUITools.Destroy(Paudun3.transform.GetChild(0));		
		}
		sit ++;
		count ++;
		//发牌结束
		if(sit > 108)
		{
			sit = 1;
		}
	}
	public void SetInfo (int point,int player)
	{
		Point = point;
		Player = player;
	}

	private float GetY1(int i)
	{
		// Pairs share one step: i 0 and 1 are at step 0, and i 2 and 3 at step 1. Even entries add
		// P13_Del_Paidun1. Example: i = 2 gives P13_Del_Paidun0 + P13_Del_Paidun1, and i = 3 gives
		// P13_Del_Paidun0.
		int t = i%2;
		float y = 0;
		if(t == 0)
		{
			y = XueLiuGlobal.P13_Del_Paidun0 * (i / 2) +  XueLiuGlobal.P13_Del_Paidun1;
		}
		else
		{
			y = XueLiuGlobal.P13_Del_Paidun0 * ((i - 1) / 2);					
		}
		return y;
	}

	private float GetY3(int i)
	{
		// Mirror of GetY1 running downward, with the extra offset on odd entries instead.
		int  t = i % 2;
		float y = 0;
		if(t == 0)
		{
			y = -XueLiuGlobal.P13_Del_Paidun0 * (i / 2);
		}else
		{
			y = -(XueLiuGlobal.P13_Del_Paidun0 * ((i-1) / 2) +  XueLiuGlobal.P13_Del_Paidun1);			
		}
		return y;
		
	}

	private float GetX0(int i)
	{
		int t = i % 2;
		float x = 0;
		if(t == 0)
		{
			// The bottom wall runs toward negative x, and GetX2 runs the top wall toward positive
			// x.
			x = -(i/2) * XueLiuGlobal.P02_Del_Paidun0;
		}else
		{
			x = -((i - 1)/2) *  XueLiuGlobal.P02_Del_Paidun0;
		}
		return x;
	}

	private float GetX2(int i)
	{
		int t = i % 2;
		float x = 0;
		if(t == 0)
		{
			x = (i/2) *  XueLiuGlobal.P02_Del_Paidun0;
		}else
		{
			x = ((i - 1)/2) * XueLiuGlobal.P02_Del_Paidun0;
		}
		return x;
	}
	/// <summary>
	/// Removes cards from the walls as they stand; nothing is rebuilt here. In status 101, allcount
	/// further SendCard calls follow the 53 from SendAllCard. By then count is past 50, so those
	/// calls take child 0.
	/// </summary>
	public void ConnectAgain(int point,int player,int allcount)
	{
		SetInfo(point,player);
		SendAllCard();
        if(xueliuManager.Instance!= null)
		{
			if(xueliuManager.Instance.mGameStatus == 101)
			{
				for(int i = 0;i < allcount;i ++)
				{
					SendCard();
				}
			}
		}
        else if (xueliuMatchManager.Instance != null)
        {
            if (xueliuMatchManager.Instance.mGameStatus == 101)
            {
                for (int i = 0; i < allcount; i++)
                {
                    SendCard();
                }
            }
        }
	}
}
