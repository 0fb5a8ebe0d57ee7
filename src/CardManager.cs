/*
 * Drives one card widget. SetInfo picks the card face for a seat and places it, and a click on the
 * background runs OutCardEvent. Clicks act through whichever of xueliuManager or
 * xueliuMatchManager has a live Instance. They share CardGroupManager's HuanSanZhangList and
 * TingList with every other card. A card is raised by setting its local y to 50 and lowered by
 * setting y to 0. A click on a lowered card selects it, and a click on a raised card (y of 49 or
 * more) confirms it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardManager : MonoBehaviour {
	public GameObject CardBG;
	public GameObject CardData;
	public GameObject TingLogo;

	/// <summary>
	/// Set only by ShowTingTarget and cleared only by HideTingTarget. MoveSelf reads it to decide
	/// whether raising this card opens the TingListPanel or closes it.
	/// </summary>
	private bool IsTing = false;

	//手牌0 左1 上2 右3
	public int type = 0;
	private bool isHuanCard = false;
    private bool isOutCard = false;
    /// <summary>
    /// Card value passed to SetInfo, or -1 when none was given. It is the key into TingList, the
    /// value stored in HuanSanZhangList and the byte sent by SendOutCard.
    /// </summary>
    public int Index = -1;
    void Start()
    {
        
		if(CardBG!=null)
		{
            // Without CardBG no click handler is attached, so the card stays inert.
            UIEventListener.Get(CardBG).onClick = OutCardEvent;
        }
    }
	// Update is called once per frame
	void Update () {
	
	}

	/******************************
	*加载卡牌
	*静态牌
	*******************************/
	public void SetInfo(float x,float y,bool IsOperate,int depth,int carddata = -1)
	{
		Index = carddata;
		if(IsOperate == false)
		{
			// Display-only cards lose their collider, so they receive no clicks.
			NGUITools.Destroy(GetComponent<BoxCollider>());
		}

		gameObject.GetComponent<UISprite>().depth = depth;
		// With carddata -1 the sprite keeps its prefab face. Otherwise type picks the sprite table
		// for the seat, and a type outside 0 to 3 leaves the face unchanged.
		if(carddata!= -1)
		{
			if(type == 0)
			{
				CardData.GetComponent<UISprite>().spriteName = xueliuLogic.AllNewSpriteName[carddata];
			}
			if(type == 1)
			{
				CardData.GetComponent<UISprite>().spriteName = xueliuLogic.LeftUserSpriteName[carddata];
			}
			if(type ==  2)
			{
				CardData.GetComponent<UISprite>().spriteName = xueliuLogic.TopUserSpriteName[carddata];
			}
			if(type == 3)
			{
				CardData.GetComponent<UISprite>().spriteName = xueliuLogic.RightUserSpriteName[carddata];
			}
		}
		// Only the CardBG child is positioned here, while the click code reads the root object's
		// own local y to tell raised from lowered.
		CardBG.transform.localPosition = new Vector3(x,y,0);
	}
	/******************************
	*出牌事件
	*
	*******************************/
	private void OutCardEvent(GameObject btn)
    {
        if (xueliuManager.Instance != null)
        {
            if(xueliuManager.Instance.mGameStatus == 103)
            {
                // A lowered card joins the three-card selection. If the list already holds cards
                // and this one fails the range test for the first entry's group, the list is
                // cleared and every card is lowered first. Example: the list holds 3 and Index is
                // 18; 3 <= 9 and 18 > 9, so the list empties, all cards drop, this card rises and
                // the list becomes [18]. A first entry that matches none of the three range tests
                // never triggers the clear.
                if (transform.localPosition.y == 0)
                {
                    //是否需要清掉三张选牌列表中的牌 两种情况 1花色不一样 2选择牌是过手牌
                    if (CardGroupManager.Instance.HuanSanZhangList.Count != 0)
                    {
                        //万
                        if (CardGroupManager.Instance.HuanSanZhangList[0] <= 9 && Index > 9)
                        {
                            CardGroupManager.Instance.HuanSanZhangList.Clear();
                            RemoveY();
                        }
                        //筒
                        else if (CardGroupManager.Instance.HuanSanZhangList[0] >= 17 && CardGroupManager.Instance.HuanSanZhangList[0] <= 25)
                        {
                            if (Index <= 9 || Index > 25)
                            {
                                CardGroupManager.Instance.HuanSanZhangList.Clear();
                                RemoveY();
                            }
                        }
                        //条
                        else if (CardGroupManager.Instance.HuanSanZhangList[0] >= 33 && Index < 33)
                        {
                            CardGroupManager.Instance.HuanSanZhangList.Clear();
                            RemoveY();
                        }
                    }
                    // MoveSelf must run after RemoveY, because RemoveY's broadcast also lowers
                    // this card.
                    MoveSelf();
                    xueliuManager.Instance.SendCardSound();
                    CardGroupManager.Instance.HuanSanZhangList.Add(Index);
                }
                else if (transform.localPosition.y >= 49)
                {
                    // A raised card drops back and leaves the list. List.Remove takes only the
                    // first matching value.
                    UpsetSelf();
                    CardGroupManager.Instance.HuanSanZhangList.Remove(Index);
                }
                //拿到手中牌
                if(CardGroupManager.Instance.HuanSanZhangList.Count == 3)
                {
                    // Reaching exactly three selected cards spawns the Exchange3Mask prefab at the
                    // centre of UI Root and shows the cancel and reselect buttons.
                    GameObject mask = Resources.Load("Prefabs/XueLiu/Common/Exchange3Mask") as GameObject;
                    mask = NGUITools.AddChild(GameObject.Find("UI Root"), mask);
                    mask.transform.localPosition = new Vector3(0, 0, 0);
                    xueliuManager.Instance.btn_Cansel.SetActive(true);
                    xueliuManager.Instance.btn_ReChooseSan.SetActive(true);
                }
            }
            else if (xueliuManager.Instance.mGameStatus == 101  && xueliuManager.Instance.w_CurrentUser == DataManager.Instance.GameData.meChairID)
            {
                // Runs only on the local chair's turn (w_CurrentUser equals meChairID). The first
                // click plays a sound, lowers all cards and raises this one, and it is skipped
                // once isHu is set.
                if (transform.localPosition.y == 0 && !xueliuManager.Instance.isHu)
                {
                    xueliuManager.Instance.SendCardSound();
                    RemoveY();
                    MoveSelf();
                }
                //出牌
                else if (transform.localPosition.y >= 49)
                {
                    // A second click on the raised card discards it: timer 0 stops, Index is sent
                    // as a byte, and the collider is disabled so this card takes no further
                    // clicks.
                    xueliuManager.Instance.StopTimer(0);
                    xueliuManager.Instance.SendOutCard((byte)Index);
                    GetComponent<BoxCollider>().enabled = false;
                }
            }
        }
        else if (xueliuMatchManager.Instance != null)
        {
            // Same flow as the branch above, against xueliuMatchManager. It runs only when
            // xueliuManager.Instance is null, so both branches must be kept in step.
            if (xueliuMatchManager.Instance.mGameStatus == 103)
            {
                if (transform.localPosition.y == 0)
                {
                    //是否需要清掉三张选牌列表中的牌 两种情况 1花色不一样 2选择牌是过手牌
                    if (CardGroupManager.Instance.HuanSanZhangList.Count != 0)
                    {
                        //万
                        if (CardGroupManager.Instance.HuanSanZhangList[0] <= 9 && Index > 9)
                        {
                            CardGroupManager.Instance.HuanSanZhangList.Clear();
                            RemoveY();
                        }
                        //筒
                        else if (CardGroupManager.Instance.HuanSanZhangList[0] >= 17 && CardGroupManager.Instance.HuanSanZhangList[0] <= 25)
                        {
                            if (Index <= 9 || Index > 25)
                            {
                                CardGroupManager.Instance.HuanSanZhangList.Clear();
                                RemoveY();
                            }
                        }
                        //条
                        else if (CardGroupManager.Instance.HuanSanZhangList[0] >= 33 && Index < 33)
                        {
                            CardGroupManager.Instance.HuanSanZhangList.Clear();
                            RemoveY();
                        }
                    }
                    MoveSelf();
                    xueliuMatchManager.Instance.SendCardSound();
                    CardGroupManager.Instance.HuanSanZhangList.Add(Index);
                }
                else if (transform.localPosition.y >= 49)
                {
                    UpsetSelf();
                    CardGroupManager.Instance.HuanSanZhangList.Remove(Index);
                }
                //拿到手中牌
                if (CardGroupManager.Instance.HuanSanZhangList.Count == 3)
                {
                    GameObject mask = Resources.Load("Prefabs/XueLiu/Common/Exchange3Mask") as GameObject;
                    mask = NGUITools.AddChild(GameObject.Find("UI Root"), mask);
                    mask.transform.localPosition = new Vector3(0, 0, 0);
                    xueliuMatchManager.Instance.btn_Cansel.SetActive(true);
                    xueliuMatchManager.Instance.btn_ReChooseSan.SetActive(true);
                }
            }
            else if (xueliuMatchManager.Instance.mGameStatus == 101 && xueliuMatchManager.Instance.w_CurrentUser == DataManager.Instance.GameData.meChairID)
            {
                if (transform.localPosition.y == 0 && !xueliuMatchManager.Instance.isHu)
                {
                    xueliuMatchManager.Instance.SendCardSound();
                    RemoveY();
                    MoveSelf();
                }
                //出牌
                else if (transform.localPosition.y >= 49)
                {
                    xueliuMatchManager.Instance.StopTimer(0);
                    xueliuMatchManager.Instance.SendOutCard((byte)Index);
                    GetComponent<BoxCollider>().enabled = false;
                }
            }
        }
    }
	/******************************
	 * 除了自己所有手牌均下沉
	 * 
	 * 
	 * *****************************/
	private void RemoveY()
	{
        // Sends UpsetSelf to every child of the current hand point, this card included, and to the
        // cards under MySendCardPoint, which drops them all to y 0.
        if (xueliuManager.Instance != null)
        {
            xueliuManager.Instance.CurrentHandCardPoint.BroadcastMessage("UpsetSelf");
        }
        else if (xueliuMatchManager.Instance != null)
        {
            xueliuMatchManager.Instance.CurrentHandCardPoint.BroadcastMessage("UpsetSelf");
        }
        // The child check skips the broadcast when the send point is empty.
        if (CardGroupManager.Instance.MySendCardPoint.transform.childCount > 0)
        {
			CardGroupManager.Instance.MySendCardPoint.BroadcastMessage("UpsetSelf");
        }
    }
    private void UpsetSelf()
    {
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, 0, gameObject.transform.localPosition.z);
    }
    private void MoveSelf()
    {
        // 50 is the raised height, and OutCardEvent treats any y of 49 or more as raised.
        transform.localPosition = new Vector3(transform.localPosition.x, 50, transform.localPosition.z);
        if(IsTing)
        {
			//显示听牌后的数据
			List<int> tempList = CardGroupManager.Instance.TingList[Index];
            if (tempList.Count > 0)
            {
                // A panel destroyed by HideSelf compares equal to null under Unity's object
                // equality, so it is created again from the prefab. Its Awake runs inside AddChild
                // and sets Instance, which the SetInfo call below relies on.
                if (TingListPanel.Instance == null)
                {
                    GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/TingListPanel") as GameObject;
                    temp = NGUITools.AddChild(GameObject.Find("UI Root"), temp);
                }
                TingListPanel.Instance.SetInfo(tempList);
            }
        }
        else
        {
            // Raising a card that is not marked as ting closes any open panel, because HideSelf
            // destroys it.
            if(TingListPanel.Instance!= null)
            {
                TingListPanel.Instance.HideSelf();
            }
        }
    }

	/******************************
	 * 显示手牌听标签
	 * 
	 * 
	 * *****************************/
	//显示听牌
	private void ShowTingTarget()
	{
		// Marks the card only when its Index is in AnalysedList, its TingList entry is non-empty,
		// a TingLogo exists and isHu is not set. Otherwise IsTing keeps its previous value.
		if(xueliuLogic.IsNumberInList(Index, CardGroupManager.Instance.AnalysedList))
		{
            if (xueliuManager.Instance != null)
            {
                if (CardGroupManager.Instance.TingList[Index].Count > 0 && TingLogo != null && !xueliuManager.Instance.isHu)
                {
                    TingLogo.SetActive(true);
                    IsTing = true;
                }
            }
            else if (xueliuMatchManager.Instance != null)
            {
                if (CardGroupManager.Instance.TingList[Index].Count > 0 && TingLogo != null && !xueliuMatchManager.Instance.isHu)
                {
                    TingLogo.SetActive(true);
                    IsTing = true;
                }
            }
        }
    }

	//隐藏听牌指示
	private void HideTingTarget()
	{
		// Without a TingLogo, IsTing is left as it was.
		if(TingLogo != null)
		{
			TingLogo.SetActive(false);
			IsTing = false;
		}
	}

}
