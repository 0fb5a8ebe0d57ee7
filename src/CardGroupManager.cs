/*
 * Drives the card table of a four-seat mahjong-style game in a Unity/NGUI scene. It instantiates
 * and lays out card prefabs under anchor objects for the local seat (0) and the left (1), top (2)
 * and right (3) seats, covering hands, freshly dealt cards, discards, peng/gang melds and hu
 * cards, and destroys them again. Every seat lookup and side effect goes through
 * xueliuManager.Instance when it exists and otherwise through xueliuMatchManager.Instance. Chair
 * IDs map as sPlayer to left, dPlayer to top, xPlayer to right and DataManager's meChairID to
 * self. Shared state ties the methods together: CardIndexArray holds the local hand values and is
 * replaced after each discard or meld, CardCountList tracks how many of each value are still
 * unseen, and PengList records local pengs for gang lookup. After each local discard StartAnalyse
 * adds every possible value to the hand and tests whether the result splits into one pair plus
 * triplets and sequences; the resulting list drives the ting button in Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*
 * 扑克管理类
 */
public class CardGroupManager : MonoBehaviour
{

	/// <summary>
	/// Holds the first instance that ran Awake; later instances do not replace it, and it stays
	/// null until some instance has woken.
	/// </summary>
	private static CardGroupManager _instance;

	/// <summary>
	/// Static accessor used by other code and inside this class as well (the hand dump after a
	/// local bu gang reads through it); it returns null before any Awake has run.
	/// </summary>
	public static CardGroupManager Instance
	{
		get
		{
			return _instance;
		}
	}

	#region  各个方向的牌对象
	public int[] OperateArray;//操作列表数组

	/// <summary>
	/// Local player's hand as card values. It is replaced rather than edited in place: AddOutCard
	/// removes one copy, AddMyPengAndGangCards removes two, one, four or three copies, and each new
	/// array is redrawn through UpsetHandCards. StartAnalyse, RepeatFindGangIndex and huanCards
	/// read it.
	/// </summary>
	public int[] CardIndexArray;//当前手上的牌索引(牌值)
	private int[] HandArray = { 2,2,3,3,3,4,4,5,18,18,18,21,21};//手牌数组测试

	public int CardCount;
    //当前剩余
    public Dictionary<int, int> CardCountList = new Dictionary<int, int>();
    public UnityEngine.GameObject HuanSanZhang;
   //换三张
    public List<int> HuanSanZhangList = new List<int>();
	//每个方向的牌点
	public UnityEngine.GameObject MySendCardPoint;
	/// <summary>
	/// Send points hold the single card just dealt to each seat. AddSendCard adds to them without
	/// clearing, and ClearSendCard empties them, which AddOutCard and the gang paths do once that
	/// card has been played or melded.
	/// </summary>
	public UnityEngine.GameObject LeftSendCardPoint;
	public UnityEngine.GameObject RightSendCardPoint;
	public UnityEngine.GameObject TopSendCardPoint;

	/// <summary>
	/// Local hand container. UpsetHandCards sets its widget width to HandWidth times the card count
	/// and shifts it half a card left when the hand has 13 cards; StartAnlyseTing and ClearTing
	/// broadcast ting markers to its children.
	/// </summary>
	public UnityEngine.GameObject MyHandCardPoint;
	/// <summary>
	/// Discard containers. AddOutCard reads each one's child count before adding, to place the next
	/// card in a six-wide first row or in the second row.
	/// </summary>
	public UnityEngine.GameObject MyOutCardPoint;
	public UnityEngine.GameObject LeftOutCardPoint;
	public UnityEngine.GameObject TopOutCardPoint;
	public UnityEngine.GameObject RightOutCardPoint;

	/// <summary>
	/// Meld containers. Each child carries an OperateCardManager whose Index is the melded value.
	/// The local container's child count sets the next meld's x offset and its widget width
	/// (P0_Del_Oper times the count plus 60), and its Index values feed GetOperateCards and the bu
	/// gang search.
	/// </summary>
	public UnityEngine.GameObject MyOperateCardPoint;
	public UnityEngine.GameObject LeftOperateCardPoint;
	public UnityEngine.GameObject TopOperateCardPoint;
	public UnityEngine.GameObject RightOperateCardPoint;

    /// <summary>
    /// Hu containers. The AddXHuCard methods switch them on and ClearData switches them off; the
    /// child count before adding picks the slot for the next hu card.
    /// </summary>
    public UnityEngine.GameObject MyHuCardPoint;
    public UnityEngine.GameObject LeftHuCardPoint;
    public UnityEngine.GameObject TopHuCardPoint;
    public UnityEngine.GameObject RightHuCardPoint;
    /// <summary>
    /// Only its UIWidget width is read, as the space that UpsetHandCards divides into hand card
    /// slots.
    /// </summary>
    public GameObject MaxLength;
    /// <summary>
    /// Single marker moved in world space onto the newest discard by addPlayerOutCardTip, and
    /// hidden by ClearTip or ClearData.
    /// </summary>
    public GameObject OutCardTip;

    #endregion

    #region 使用到的变量
	
	/// <summary>
	/// Current size of one local hand card. UpsetHandCards recomputes it from MaxLength, and
	/// AddSendCard reuses it so the dealt card matches the hand; before the first UpsetHandCards
	/// call, AddSendCard uses these initial values.
	/// </summary>
	private int HandWidth=190;
	private int HandHeight=280;
    #endregion

    public int lastGangCardIndex;//最后的扛的索引值
    /// <summary>
    /// Reset to 0 by ClearData.
    /// </summary>
    public float myfangpaoScore;//自己放炮的时候的分数
    /// <summary>
    /// Three card values chosen by huanCards and sent with SendXuanSanZhang. ClearData replaces it
    /// with a fresh zeroed array.
    /// </summary>
    public byte[] Exchange3CardData = new byte[3];  //交换的 3 张索引牌

    //听牌牌型
    public int TingCount = 0;//是否听牌了
    /// <summary>
    /// Values that would complete the local hand after the last local discard, as produced by
    /// StartAnalyse. TingCount mirrors its Count, Update shows btn_TingCard only while TingCount is
    /// non-zero, and TingCardEvent hands a copy to the ting panel.
    /// </summary>
    public List<int> TingCardList = new List<int>();

    #region   --- 牌组类型相关 ---

    /// <summary>
    /// Values the local player has melded as peng, appended only in AddMyPengAndGangCards. A later
    /// bu gang of the same value leaves the entry in place, and RepeatFindGangIndex uses the list
    /// to find gang candidates. Cleared by ClearData.
    /// </summary>
    public List<int> PengList = new List<int>();                 // 已碰牌列表

    /// <summary>
    /// 分析牌之后可以听牌之后的字典
    /// 发出来的牌型
    /// </summary>
    public Dictionary<int, List<int>> TingList = new Dictionary<int, List<int>>();

    /// <summary>
    /// 已经分析过的牌型
    /// </summary>
    public List<int> AnalysedList = new List<int>();

    #endregion

    public bool isQueYiSe=false;
    /// <summary>
    /// Set to true in the left, top and right bu gang branches.
    /// </summary>
    private bool isbuGang = false;//这张牌是补杠

	/// <summary>
	/// Shared between the ting helpers. FindJiangCard writes the number of distinct pair values it
	/// found, TingCard advances JiangCount through them, and StartAnalyse zeroes both before each
	/// TingCard call. Because this state lives in fields, TingCard works correctly only right after
	/// FindJiangCard has run on the same cards.
	/// </summary>
	private int JiangNumber;   //计算将数量
	private int JiangCount = 0;//计算将数量

    /// <summary>
    /// Shown by Update whenever TingCount is non-zero; clicking it toggles TingCardPanel through
    /// TingCardEvent. Update also hides the panel once TingCount drops to zero.
    /// </summary>
    public GameObject btn_TingCard;//听牌按钮
    public GameObject TingCardPanel;//听牌界面


    /// <summary>
    /// Keeps the first instance as the singleton; a second component that wakes later is reachable
    /// only through its own reference.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
            _instance = this;
    }
	/// <summary>
	/// Registers the ting button click (only when the button is assigned) and seeds CardCountList,
	/// which must be filled before any discard or meld arrives.
	/// </summary>
	void Start () 
	{
        #region  监听注册事件区
		if (btn_TingCard != null)
		{
			UIEventListener.Get(btn_TingCard).onClick = TingCardEvent;
		}
        #endregion
        #region 加载数据 
        // Gives CardCountList four for every value in xueliuLogic.CardIndex. AddOutCard and the
        // peng paths read entries with the indexer, so a card value not listed in CardIndex would
        // throw KeyNotFoundException there.
        for (int i = 0; i < xueliuLogic.CardIndex.Length; i++)
		{
            CardCountList[xueliuLogic.CardIndex[i]] = 4;
		}
        #endregion
    }

	/// <summary>
	/// Runs every frame, so btn_TingCard and TingCardPanel must both be assigned, even though Start
	/// tolerates a null button.
	/// </summary>
	void Update ()
	{
        if (TingCount!=0)
	    {
            btn_TingCard.SetActive(true);
	    }
        else
	    {
	        btn_TingCard.SetActive(false);
            TingCardPanel.SetActive(false);
	    }
	}

	void OnGUI()
	{
	
	}

    #region  外部调用函数

    //断线重连更新数据
    public void UpsetUserHandCards(int ChairID,int OperateMask)
	{
        // Rebuilds an opponent's face-down hand three cards shorter after a peng or gang.
        // OperateMask is not read, so a peng and each kind of gang shrink it by the same three.
        // The child count is read before ClearHandUserCard destroys the children: with 13 backs
        // showing, 10 are rebuilt. A ChairID that matches none of the three opponents changes
        // nothing.
        int Num= 0;
        Num = 3;

        if (xueliuManager.Instance != null)
	    {
            if (ChairID == xueliuManager.Instance.sPlayer)
            {
                var mypath = xueliuManager.Instance.LeftHandCardPoint;
                var myhandcount = mypath.transform.childCount - Num;
                ClearHandUserCard(1);
                AddLeftHandCards(myhandcount);
            }
            else if (ChairID == xueliuManager.Instance.dPlayer)
            {
                var mypath = xueliuManager.Instance.TopHandCardPoint;
                var myhandcount = mypath.transform.childCount - Num;
                ClearHandUserCard(2);
                AddTopHandCards(myhandcount);
            }
            else if (ChairID == xueliuManager.Instance.xPlayer)
            {
                var mypath = xueliuManager.Instance.RightHandCardPoint;
                var myhandcount = mypath.transform.childCount - Num;
                ClearHandUserCard(3);
                AddRightHandCards(myhandcount);
            }
	    }
	    else
	    {
	        if (xueliuMatchManager.Instance != null)
	        {
                if (ChairID == xueliuMatchManager.Instance.sPlayer)
                {
                    var mypath = xueliuMatchManager.Instance.LeftHandCardPoint;
                    var myhandcount = mypath.transform.childCount - Num;
                    ClearHandUserCard(1);
                    AddLeftHandCards(myhandcount);
                }
                else if (ChairID == xueliuMatchManager.Instance.dPlayer)
                {
                    var mypath = xueliuMatchManager.Instance.TopHandCardPoint;
                    var myhandcount = mypath.transform.childCount - Num;
                    ClearHandUserCard(2);
                    AddTopHandCards(myhandcount);
                }
                else if (ChairID == xueliuMatchManager.Instance.xPlayer)
                {
                    var mypath = xueliuMatchManager.Instance.RightHandCardPoint;
                    var myhandcount = mypath.transform.childCount - Num;
                    ClearHandUserCard(3);
                    AddRightHandCards(myhandcount);
                }
	        }
	    }
	}

    //自己收到起手牌
    public void UpsetHandCards(int[] cbCard)
	{
        //计算每行牌数
	    ClearHandUserCard(0);
        // Rebuilds the local face-up hand from scratch. It clears the hand container, sorts the
        // values, sizes each card from the available width, then lays the cards out centred on the
        // container.
        var count = cbCard.Length; //牌的数量

        int[] temp = xueliuLogic.SortCard(cbCard);
        // Logs the values as received, before sorting.
        xueliuLogic.ShowCardData("每次更新手牌值:", cbCard);

	    // Splits the width minus 100 into 14 slots and caps the result at P0_Max_Hand_W. The
	    // height keeps the max-width to max-height ratio, computed with integer division. With a
	    // width of 1500, len is 100, so HandWidth is 100 unless the cap is smaller.
	    var MaxWidth = MaxLength.GetComponent<UIWidget>().width;
        var len = (MaxWidth - 100) / 14;
	    HandWidth = (len > XueLiuGlobal.P0_Max_Hand_W ? XueLiuGlobal.P0_Max_Hand_W : len);
	    HandHeight = HandWidth*XueLiuGlobal.P0_Max_Hand_H/XueLiuGlobal.P0_Max_Hand_W;
        MyHandCardPoint.GetComponent<UIWidget>().width = HandWidth * count;
	    for (int j = 0; j < count; j++)
		{
			UnityEngine.GameObject obj = Resources.Load("Prefabs/XueLiu/Cards/Handcard/MyHandCard") as UnityEngine.GameObject;
            obj = NGUITools.AddChild(MyHandCardPoint, obj);
            // Centres the row around zero. With 13 cards and HandWidth 100, the offsets run from
            // -600 to +600 in steps of 100; the integer division happens before the conversion to
            // float.
            float offsetX = -(HandWidth * (count - 1)) / 2 + HandWidth * j;
            // Assigned on every iteration with the same value. A 13-card hand moves the container
            // half a card left; any other count keeps it at x 0.
            if (count == 13)
            {
                MyHandCardPoint.transform.localPosition = new Vector3(-HandWidth/2,MyHandCardPoint.transform.localPosition.y, MyHandCardPoint.transform.localPosition.z);
            }
            else
            {
                MyHandCardPoint.transform.localPosition = new Vector3(0, MyHandCardPoint.transform.localPosition.y, MyHandCardPoint.transform.localPosition.z);
            }
            // Values come from the sorted copy, so cards appear in ascending order whatever order
            // cbCard had.
            obj.GetComponent<CardManager>().SetInfo(offsetX, 0, true, 0, temp[j]);
            obj.GetComponent<UIWidget>().width = HandWidth;
            obj.GetComponent<UIWidget>().height = HandHeight;
		}
	}
    //添加其他玩家手牌
    public void AddUserHandCard(int player, int count)//玩家手牌以及手机数量
	{
        // Clears the seat first, so the call replaces the hand rather than adding to it. Seat 0 is
        // only cleared, and seats other than 1 to 3 get no new cards.
        ClearHandUserCard(player);
		if (player == 1)
		{
			AddLeftHandCards(count);
		}
        if (player == 2)
        {
            AddTopHandCards(count);
        }
		if (player == 3)
		{
			AddRightHandCards(count);
		}
	}


	/// <summary>
	/// 添加其他的牌,同时把default牌值添加进去 AddUserHandCard(玩家,玩家牌的数量);
	/// </summary>

	//添加左边手牌
	private void AddLeftHandCards(int count)
	{
		// Loads and parents one back per card under the active manager's left hand point, stacking
		// downward from y -60 in steps of P13_Del_Hand.
		for (int j = 0; j < count; j++) 
		{
            var temp = Resources.Load("Prefabs/XueLiu/Cards/Handcard/LeftUserHandCard") as UnityEngine.GameObject;
		    if (xueliuManager.Instance != null)
		    {
                temp = NGUITools.AddChild(xueliuManager.Instance.LeftHandCardPoint, temp);
		    }
                
            else if (xueliuMatchManager.Instance != null)
		    {
                temp = NGUITools.AddChild(xueliuMatchManager.Instance.LeftHandCardPoint, temp);

		    }
            temp.transform.localPosition = new Vector3(0.0f, -j * XueLiuGlobal.P13_Del_Hand-60, 0.0f);
		}
	}
    //添加右边手牌
	private void AddRightHandCards(int count)
	{
		// Mirror of the left version, with the same downward stacking under the right hand point.
		for (int j = 0; j < count; j++)
		{
            var temp = Resources.Load("Prefabs/XueLiu/Cards/Handcard/RightUserHandCard") as UnityEngine.GameObject;
		    if (xueliuManager.Instance != null)
            temp = NGUITools.AddChild(xueliuManager.Instance.RightHandCardPoint, temp);
            else if (xueliuMatchManager.Instance != null)
                temp = NGUITools.AddChild(xueliuMatchManager.Instance.RightHandCardPoint, temp);
		    temp.transform.localPosition = new Vector3(0.0f, -j * XueLiuGlobal.P13_Del_Hand-60, 0.0f);
		}
	}
    //添加上边手牌
	private void AddTopHandCards(int count)
	{

        // Top backs run left to right from x 40 in steps of P2_Del_Hand.
        for (int j = 0; j < count; j++)
        {
            var poker = Resources.Load("Prefabs/XueLiu/Cards/Handcard/TopUserHandCard") as UnityEngine.GameObject;
            if (xueliuManager.Instance != null)
                poker = NGUITools.AddChild(xueliuManager.Instance.TopHandCardPoint, poker);
            else if (xueliuMatchManager.Instance != null)
                poker = NGUITools.AddChild(xueliuMatchManager.Instance.TopHandCardPoint, poker);
            poker.transform.localPosition = new Vector3( j * XueLiuGlobal.P2_Del_Hand+40, 0.0f,0.0f);
        }
	}

	#endregion

	//发牌处理
	public void ShowUserHandCard(int ChairID, int CardCount, int[] cardData)
	{
	    // Maps the chair to a seat. The local player check comes last, so meChairID wins even if
	    // it also equals an opponent field, and a chair that matches nothing falls back to 0, the
	    // local seat.
	    int path = 0;

        if (xueliuManager.Instance != null)
        {
            if (ChairID == xueliuManager.Instance.sPlayer)
            {
                path = 1;
            }
            if (ChairID == xueliuManager.Instance.xPlayer)
            {
                path = 3;
            }
            if (ChairID == xueliuManager.Instance.dPlayer)
            {
                path = 2;
            }
            if (ChairID == DataManager.Instance.GameData.meChairID)
            {
                path = 0;
            }
        }
        else
		{
            if (xueliuMatchManager.Instance != null)
            {
                if (ChairID == xueliuMatchManager.Instance.sPlayer)
                {
                    path = 1;
                }
                if (ChairID == xueliuMatchManager.Instance.xPlayer)
                {
                    path = 3;
                }
                if (ChairID == xueliuMatchManager.Instance.dPlayer)
                {
                    path = 2;
                }
                if (ChairID == DataManager.Instance.GameData.meChairID)
                {
                    path = 0;
                }
            }
		}
        ClearHandUserCard(path);
		// Copies only the first CardCount entries of cardData, so cardData needs at least that
		// many. After the assignment below, both names refer to the same copied array.
		int[] cbCardDataArray = new int[CardCount];
		int[] cbCardDataArray1 = new int[CardCount];
		for (int i = 0; i < CardCount; i++)
		{
			cbCardDataArray1[i] = cardData[i];
		}
		cbCardDataArray = cbCardDataArray1;

		// For the local seat, redraws the hand face up through UpsetHandCards, which clears the
		// hand again and resizes the cards.
		if (ChairID == DataManager.Instance.GameData.meChairID)
	    {
            UpsetHandCards(cbCardDataArray);
	    }
	            //添加手牌
        if (xueliuManager.Instance != null)
        {
            // Shows opponent hands with out-card prefabs carrying real values, laid in a column
            // from y -40 (left and right) or a row from x 40 (top). The fourth SetInfo argument is
            // the container's child count after the card is added.
            if (ChairID == xueliuManager.Instance.sPlayer)
            {
                for (int i = 0; i < cbCardDataArray1.Length; i++)
                {
                    var cardtemp = Resources.Load("Prefabs/XueLiu/Cards/OutCard/LeftOutCard") as GameObject;
                    cardtemp = NGUITools.AddChild(xueliuManager.Instance.LeftHandCardPoint, cardtemp);
                    cardtemp.GetComponent<CardManager>().SetInfo(0, -40 - i * XueLiuGlobal.P13_Del_Out_H, false,
                                                                 xueliuManager.Instance.LeftHandCardPoint.transform.childCount,
                                                                 cbCardDataArray[i]);
                }
            }
            if (ChairID == xueliuManager.Instance.dPlayer)
            {
                for (int i = 0; i < cbCardDataArray1.Length; i++)
                {
                    GameObject cardtemp = Resources.Load("Prefabs/XueLiu/Cards/OutCard/TopOutCard") as GameObject;
                    cardtemp = NGUITools.AddChild(xueliuManager.Instance.TopHandCardPoint, cardtemp);
                    cardtemp.GetComponent<CardManager>().SetInfo(i * XueLiuGlobal.P2_Del_Out_W+40, 0, false,
                                                                 xueliuManager.Instance.TopHandCardPoint.transform.childCount,
                                                                 cbCardDataArray[i]);
                }
            }
            if (ChairID == xueliuManager.Instance.xPlayer)
            {
                for (int i = 0; i < cbCardDataArray1.Length; i++)
                {
                    var cardtemp = Resources.Load("Prefabs/XueLiu/Cards/OutCard/RightOutCard") as GameObject;
                    cardtemp = NGUITools.AddChild(xueliuManager.Instance.RightHandCardPoint, cardtemp);
                    cardtemp.GetComponent<CardManager>().SetInfo(0, -40 - i * XueLiuGlobal.P13_Del_Out_H, false,
                                                                 xueliuManager.Instance.RightHandCardPoint.transform.childCount,
                                                                 cbCardDataArray[i]);
                }
            }
        }
        else
		{
            // Same layout against the match manager's hand points.
            if (xueliuMatchManager.Instance != null)
            {
                if (ChairID == xueliuMatchManager.Instance.sPlayer)
                {
                    for (int i = 0; i < cbCardDataArray1.Length; i++)
                    {
                        GameObject cardtemp = Resources.Load("Prefabs/XueLiu/Cards/OutCard/LeftOutCard") as GameObject;
                        cardtemp = NGUITools.AddChild(xueliuMatchManager.Instance.LeftHandCardPoint, cardtemp);
                        cardtemp.GetComponent<CardManager>().SetInfo(0, -40 - i * XueLiuGlobal.P13_Del_Out_H, false,
                                                                     xueliuMatchManager.Instance.LeftHandCardPoint.transform.childCount,
                                                                     cbCardDataArray[i]);
                    }
                }
                if (ChairID == xueliuMatchManager.Instance.dPlayer)
                {
                    for (int i = 0; i < cbCardDataArray1.Length; i++)
                    {
                        var cardtemp = Resources.Load("Prefabs/XueLiu/Cards/OutCard/TopOutCard") as GameObject;
                        cardtemp = NGUITools.AddChild(xueliuMatchManager.Instance.TopHandCardPoint, cardtemp);
                        cardtemp.GetComponent<CardManager>().SetInfo(i * XueLiuGlobal.P2_Del_Out_W+40, 0, false,
                                                                     xueliuMatchManager.Instance.TopHandCardPoint.transform.childCount,
                                                                     cbCardDataArray[i]);
                    }
                }
                if (ChairID == xueliuMatchManager.Instance.xPlayer)
                {
                    for (int i = 0; i < cbCardDataArray1.Length; i++)
                    {
                        var cardtemp = Resources.Load("Prefabs/XueLiu/Cards/OutCard/RightOutCard") as GameObject;
                        cardtemp = NGUITools.AddChild(xueliuMatchManager.Instance.RightHandCardPoint, cardtemp);
                        cardtemp.GetComponent<CardManager>().SetInfo(0, -40 - i * XueLiuGlobal.P13_Del_Out_H, false,
                                                                     xueliuMatchManager.Instance.RightHandCardPoint.transform.childCount,
                                                                     cbCardDataArray[i]);
                    }
                }
            }
		}
	}

    //动作：添加出牌 隐藏提示
    public void AddOutCard(int ChairID, int cbCardData)
    {
        // Order matters here: the operate prompt is hidden and all enlarged show cards are removed
        // before the new discard adds its own show card.
        if (Operate.Instance != null)//隐藏操作牌
        {
            Operate.Instance.HideSelf();
        }
        ClearShowCards();
        if (xueliuManager.Instance != null)
        {
            xueliuManager.Instance.PlayOutCardSound(cbCardData, ChairID);
            xueliuManager.Instance.bgOutCardSound();
        }
        else
		{
            if (xueliuMatchManager.Instance != null)
            {
                xueliuMatchManager.Instance.PlayOutCardSound(cbCardData, ChairID);
                xueliuMatchManager.Instance.bgOutCardSound();
            }
		}
        float x = 0;
        float y = 0;
        // Dispatches on the discarding seat. A ChairID matching no seat only triggers the sounds:
        // no card is drawn and no count changes.
        if (xueliuManager.Instance != null)
        {
            if (ChairID == DataManager.Instance.GameData.meChairID)
            {
                Debug.Log("当前玩家出的牌：" + cbCardData);
                // Stops the local timer, removes one copy of the discarded value from
                // CardIndexArray and redraws the hand. ClearTing then drops the markers and cached
                // analyses that belonged to the old hand.
                xueliuManager.Instance.StopTimer(0);

                var OutArray = MyOutCardPoint;
                //将卡牌添加到数组当中


                int day = cbCardData;
                //将玩家手中的牌删掉一张

                CardIndexArray = xueliuLogic.DeleteItem(day, CardIndexArray);
                UpsetHandCards(CardIndexArray);
                ClearTing();

                // The child count before adding gives this discard's slot index.
                int count = OutArray.transform.childCount;



                // diedai picks the row: 0 for the first six discards, 1 for every later one. For
                // count 8 it is 1 and remian is 2, so x = 2 × P0_Del_Out_W and y = −P0_Del_Out_H.
                // There is no third row, so from the seventh discard on the second row keeps
                // growing.
                int diedai;//迭代几次？
                if (count >= 6)
                {
                    diedai = 1;
                }
                else
                {
                    diedai = 0;
                }


                int remian = count - diedai * 6;//每行显示的数量


                x = remian * XueLiuGlobal.P0_Del_Out_W;
                y = -diedai * XueLiuGlobal.P0_Del_Out_H;
                AddMyOutCard(OutArray, x, y, day);

                //剩余牌数递减
                var nowcount = CardCountList[day];
                // Leaves one fewer unseen copy of this value; the entry must already exist (see
                // Start).
                CardCountList[day] = nowcount - 1;
                xueliuManager.Instance.startClock.SetActive(false);//当时出牌就隐藏箭头

                // Re-runs the ting search on the hand left after the discard; the new count drives
                // the button that Update shows.
                TingCardList.Clear();
                TingCardList = StartAnalyse(CardIndexArray);
                TingCount = TingCardList.Count;
                // The dealt card leaves the send area once a card has been played.
                ClearSendCard(0);
            }
            else if (ChairID == xueliuManager.Instance.sPlayer)
            {
                // Left seat discards run down a column (y = −remian × P13_Del_Out_H), and the
                // second column sits to the left (x = −diedai × P13_Del_Out_W). Only the count and
                // the display change; the opponent's hand backs are not touched here.
                xueliuManager.Instance.StopTimer(1);
                GameObject OutArray = LeftOutCardPoint;
                //剩余牌数递减
                var day = cbCardData;
                var nowcount = CardCountList[day];
                CardCountList[day] = nowcount - 1;
                //将卡牌添加到数组当中
                int count = OutArray.transform.childCount;
                int diedai;//迭代几次？
                if (count >= 6)
                {
                    diedai = 1;
                }
                else
                {
                    diedai = 0;
                }
                int remian = count - diedai * 6;//每行显示的数量
                x = -diedai * XueLiuGlobal.P13_Del_Out_W;
                y = -remian * XueLiuGlobal.P13_Del_Out_H;
                AddLeftOutCard(OutArray, x, y, day);
            
                xueliuManager.Instance.startClock.SetActive(false);//当时出牌就隐藏箭头
                ClearSendCard(1);
            }
            else if (ChairID == xueliuManager.Instance.dPlayer)
            {
                // Top seat discards run leftward (x = −remian × P2_Del_Out_W), and the second row
                // sits higher (y = +diedai × P2_Del_Out_H).
                xueliuManager.Instance.StopTimer(2);

                GameObject OutArray = TopOutCardPoint;

                //剩余牌数递减
                var day = cbCardData;
                var nowcount = CardCountList[day];
                CardCountList[day] = nowcount - 1;
                //将卡牌添加到数组当中
                int count = OutArray.transform.childCount;
                int diedai;//迭代几次？
                if (count >= 6)
                {
                    diedai = 1;
                }
                else
                {
                    diedai = 0;
                }
                int remian = count - diedai * 6;//每行显示的数量
                x = -remian * XueLiuGlobal.P2_Del_Out_W;
                y = diedai * XueLiuGlobal.P2_Del_Out_H;
                AddTopOutCard(OutArray, x, y, day);
           
                xueliuManager.Instance.startClock.SetActive(false);//当时出牌就隐藏箭头
                ClearSendCard(2);
            }
            else if (ChairID == xueliuManager.Instance.xPlayer)
            {
                // Right seat discards run upward (y = +remian × P13_Del_Out_H), with the second
                // column to the right.
                xueliuManager.Instance.StopTimer(3);

                GameObject OutArray = RightOutCardPoint;               
                //剩余牌数递减
                var day = cbCardData; 
                var nowcount = CardCountList[day];
                CardCountList[day] = nowcount - 1;
                //将卡牌添加到数组当中
                int count = OutArray.transform.childCount;
                int diedai;//迭代几次？
                if (count >= 6)
                {
                    diedai = 1;
                }
                else
                {
                    diedai = 0;
                }
                int remian = count - diedai * 6;//每行显示的数量
                x = diedai * XueLiuGlobal.P13_Del_Out_W;
                y = remian * XueLiuGlobal.P13_Del_Out_H;
                AddRightOutCard(OutArray, x, y,day);
             
                xueliuManager.Instance.startClock.SetActive(false);//当时出牌就隐藏箭头
                ClearSendCard(3);
            }
        }
        else
        {
            // Same seat handling as above, using the match manager's timers and clock.
            if (xueliuMatchManager.Instance != null)
            {
                if (ChairID == DataManager.Instance.GameData.meChairID)
                {
                    Debug.Log("当前玩家出的牌：" + cbCardData);
                    xueliuMatchManager.Instance.StopTimer(0);
                    var OutArray = MyOutCardPoint;
                    //将卡牌添加到数组当中
                    var day = cbCardData;
                    
                    //将玩家手中的牌删掉一张
                    
                    CardIndexArray = xueliuLogic.DeleteItem(day, CardIndexArray);
                    UpsetHandCards(CardIndexArray);
                    ClearTing();
                    
                    int count = OutArray.transform.childCount;
            
                    
                    
                    int diedai;//迭代几次？
                    if (count >= 6)
                    {
                        diedai = 1;
                    }
                    else
                    {
                        diedai = 0;
                    }
                    
                    
                    int remian = count - diedai * 6;//每行显示的数量
                    
                    
                    x = remian * XueLiuGlobal.P0_Del_Out_W;
                    y = -diedai * XueLiuGlobal.P0_Del_Out_H;
                    AddMyOutCard(OutArray, x, y, day);
                    
                    //剩余牌数递减
                    var nowcount = CardCountList[day];
                    CardCountList[day] = nowcount - 1;

                    xueliuMatchManager.Instance.startClock.SetActive(false);//当时出牌就隐藏箭头
                 
                    TingCardList.Clear();
                    TingCardList = StartAnalyse(CardIndexArray);
                    TingCount = TingCardList.Count;
                    ClearSendCard(0);
                }
                else if (ChairID == xueliuMatchManager.Instance.sPlayer)
                {
                    xueliuMatchManager.Instance.StopTimer(1);
                    GameObject OutArray = LeftOutCardPoint;
                    //剩余牌数递减
                    var day = cbCardData;
                    var nowcount = CardCountList[day];
                    CardCountList[day] = nowcount - 1;
                    //将卡牌添加到数组当中
                    int count = OutArray.transform.childCount;
           
                    int diedai;//迭代几次？
                    if (count >= 6)
                    {
                        diedai = 1;
                    }
                    else
                    {
                        diedai = 0;
                    }
              
                    int remian = count - diedai * 6;//每行显示的数量
                    x = -diedai * XueLiuGlobal.P13_Del_Out_W;
                    y = -remian * XueLiuGlobal.P13_Del_Out_H;
                    AddLeftOutCard(OutArray, x, y, day);
           
                    xueliuMatchManager.Instance.startClock.SetActive(false);//当时出牌就隐藏箭头
                    ClearSendCard(1);
                }
                else if (ChairID == xueliuMatchManager.Instance.dPlayer)
                {
                    xueliuMatchManager.Instance.StopTimer(2);

                    GameObject OutArray = TopOutCardPoint;
            
                    //剩余牌数递减
                    var day = cbCardData;
                    var nowcount = CardCountList[day];
                    CardCountList[day] = nowcount - 1;
                    //将卡牌添加到数组当中
                    int count = OutArray.transform.childCount;
            
                    int diedai;//迭代几次？
                    if (count >= 6)
                    {
                        diedai = 1;
                    }
                    else
                    {
                        diedai = 0;
                    }
                    int remian = count - diedai * 6;//每行显示的数量
                    x = -remian * XueLiuGlobal.P2_Del_Out_W;
                    y = diedai * XueLiuGlobal.P2_Del_Out_H;
                    AddTopOutCard(OutArray, x, y, day);

                    xueliuMatchManager.Instance.startClock.SetActive(false);//当时出牌就隐藏箭头
                    ClearSendCard(2);
                }
                else if (ChairID == xueliuMatchManager.Instance.xPlayer)
                {
                    xueliuMatchManager.Instance.StopTimer(3);
                    GameObject OutArray = RightOutCardPoint;
                  
                    //剩余牌数递减
                    var day = cbCardData;
                    var nowcount = CardCountList[day];
                    CardCountList[day] = nowcount - 1;
                    //将卡牌添加到数组当中
                    int count = OutArray.transform.childCount;
                
                    int diedai;//迭代几次？
                    if (count >= 6)
                    {
                        diedai = 1;
                    }
                    else
                    {
                        diedai = 0;
                    }
                    int remian = count - diedai * 6;//每行显示的数量
                    x = diedai * XueLiuGlobal.P13_Del_Out_W;
                    y = remian * XueLiuGlobal.P13_Del_Out_H;
                    AddRightOutCard(OutArray, x, y, day);
                   
                    xueliuMatchManager.Instance.startClock.SetActive(false);//当时出牌就隐藏箭头
                    ClearSendCard(3);
                }
            }
        }
    }

    /// <summary>
    /// 以下接口会选择添加牌到出牌容器中，
    /// </summary>

    //我添加出牌区的牌
    public void AddMyOutCard(UnityEngine.GameObject parent, float x, float y, int carddata = -1)
	{
		// Builds the local discard: the card goes under the discard container with its child count
		// as the fourth SetInfo argument, the outcard marker moves onto it, and an enlarged copy
		// appears under ChatP0. The manager's PlayHuaZhuAnim then runs, and one HuTip(Clone)
		// object is removed if present.
		GameObject obj = Resources.Load ("Prefabs/XueLiu/Cards/OutCard/MyOutCard") as GameObject;
        obj = NGUITools.AddChild(parent, obj);
		obj.GetComponent<CardManager> ().SetInfo (x, y, false, parent.transform.childCount, carddata);

        // Uses world position because addPlayerOutCardTip sets OutCardTip.transform.position, not
        // a local position.
        addPlayerOutCardTip(obj.transform.position.x, obj.transform.position.y);

	    GameObject show;
        show = Resources.Load("Prefabs/XueLiu/Cards/ShowCard/MyShowCard") as GameObject;
        if (xueliuManager.Instance != null)
        {
            show = NGUITools.AddChild(xueliuManager.Instance.ChatP0, show);
        }
            
        else if (xueliuMatchManager.Instance != null)
        {
            show = NGUITools.AddChild(xueliuMatchManager.Instance.ChatP0, show);
        }
        // Places the show card at the origin of the chat container, with 50 as the fourth SetInfo
        // argument.
        show.GetComponent<CardManager>().SetInfo(0, 0, false, 50, carddata);
        if (xueliuManager.Instance != null)
        {
            xueliuManager.Instance.PlayHuaZhuAnim();
        }
        else if (xueliuMatchManager.Instance != null)
        {
            xueliuMatchManager.Instance.PlayHuaZhuAnim();
        }
        // GameObject.Find returns a single active object by name, so each call removes at most one
        // HuTip clone.
        if (GameObject.Find("HuTip(Clone)") != null)
	    {
            NGUITools.Destroy(GameObject.Find("HuTip(Clone)"));
	    }
	}
    //其他家添加出牌区
    //左
    public void AddLeftOutCard(UnityEngine.GameObject parent, float x, float y, int carddata=-1)
	{
        // Same as AddMyOutCard for the left seat, with the copy under ChatP1, but without the
        // animation or the HuTip removal.
        GameObject obj = Resources.Load("Prefabs/XueLiu/Cards/OutCard/LeftOutCard") as GameObject;
        obj = NGUITools.AddChild(parent, obj);
		obj.GetComponent<CardManager> ().SetInfo (x, y, false, parent.transform.childCount, carddata);

        addPlayerOutCardTip(obj.transform.position.x, obj.transform.position.y);

	    GameObject show;
        show = Resources.Load("Prefabs/XueLiu/Cards/ShowCard/LeftShowCard") as GameObject;
        if (xueliuManager.Instance!=null)
        {
            show = NGUITools.AddChild(xueliuManager.Instance.ChatP1, show);
        }
            
        else if (xueliuMatchManager.Instance!=null)
        {
            show = NGUITools.AddChild(xueliuMatchManager.Instance.ChatP1, show);
        }
        show.GetComponent<CardManager>().SetInfo(0, 0, false, 50, carddata);
	}
    //右
    public void AddRightOutCard(UnityEngine.GameObject parent, float x, float y, int carddata = -1)
	{
        GameObject obj = Resources.Load("Prefabs/XueLiu/Cards/OutCard/RightOutCard") as GameObject;
        obj = NGUITools.AddChild(parent, obj);
		// Right and top pass the negated child count as the fourth SetInfo argument, where the
		// local and left seats pass it positive.
		obj.GetComponent<CardManager> ().SetInfo (x, y, false, -parent.transform.childCount, carddata);

        addPlayerOutCardTip(obj.transform.position.x, obj.transform.position.y);

	    GameObject show;
        show = Resources.Load("Prefabs/XueLiu/Cards/ShowCard/RightShowCard") as GameObject;
        if (xueliuManager.Instance != null)
        {
            show = NGUITools.AddChild(xueliuManager.Instance.ChatP3, show);
        }
            
        else if (xueliuMatchManager.Instance != null)
        {
            show = NGUITools.AddChild(xueliuMatchManager.Instance.ChatP3, show);
        }
        show.GetComponent<CardManager>().SetInfo(0, 0, false, 50, carddata);
	}

	//上
    public void AddTopOutCard(UnityEngine.GameObject parent, float x, float y, int carddata = -1)
	{
        // The top copy is shown under ChatP2; the right one goes under ChatP3.
        GameObject obj = Resources.Load("Prefabs/XueLiu/Cards/OutCard/TopOutCard") as GameObject;
        obj = NGUITools.AddChild(parent, obj);
		obj.GetComponent<CardManager> ().SetInfo (x, y, false, -parent.transform.childCount, carddata);

        addPlayerOutCardTip(obj.transform.position.x, obj.transform.position.y);

	    GameObject show;
        show = Resources.Load("Prefabs/XueLiu/Cards/ShowCard/TopShowCard") as GameObject;
        if (xueliuManager.Instance != null)
        {
            show = NGUITools.AddChild(xueliuManager.Instance.ChatP2, show);
        }
            
        else if (xueliuMatchManager.Instance != null)
        {
            show = NGUITools.AddChild(xueliuMatchManager.Instance.ChatP2, show);
        }
        show.GetComponent<CardManager>().SetInfo(0, 0, false, 50, carddata);
	}

    //清除显示的牌面
    private void ClearShowCards()
    {
        // Empties all four show containers of the active manager. Each loop relies on
        // NGUITools.Destroy detaching the child from its parent at once; with a plain
        // Object.Destroy the child would stay attached until frame end, and GetChild(0) would
        // return the same child every time.
        if (xueliuManager.Instance != null)
        {
            while (xueliuManager.Instance.ChatP0.transform.childCount > 0)
            {
                NGUITools.Destroy(xueliuManager.Instance.ChatP0.transform.GetChild(0));
            }
            while (xueliuManager.Instance.ChatP1.transform.childCount > 0)
            {
                NGUITools.Destroy(xueliuManager.Instance.ChatP1.transform.GetChild(0));
            }
            while (xueliuManager.Instance.ChatP2.transform.childCount > 0)
            {
                NGUITools.Destroy(xueliuManager.Instance.ChatP2.transform.GetChild(0));
            }
            while (xueliuManager.Instance.ChatP3.transform.childCount > 0)
            {
                NGUITools.Destroy(xueliuManager.Instance.ChatP3.transform.GetChild(0));
            }
        }
        else if (xueliuMatchManager.Instance != null)
        {
            while (xueliuMatchManager.Instance.ChatP0.transform.childCount > 0)
            {
                NGUITools.Destroy(xueliuMatchManager.Instance.ChatP0.transform.GetChild(0));
            }
            while (xueliuMatchManager.Instance.ChatP1.transform.childCount > 0)
            {
                NGUITools.Destroy(xueliuMatchManager.Instance.ChatP1.transform.GetChild(0));
            }
            while (xueliuMatchManager.Instance.ChatP2.transform.childCount > 0)
            {
                NGUITools.Destroy(xueliuMatchManager.Instance.ChatP2.transform.GetChild(0));
            }
            while (xueliuMatchManager.Instance.ChatP3.transform.childCount > 0)
            {
                NGUITools.Destroy(xueliuMatchManager.Instance.ChatP3.transform.GetChild(0));
            }
        }
      
    }


    //动作 发牌
    //包括添加别人的发牌，自己的发牌
	//添加发牌区的牌
	public void AddSendCard(int player, int carddata=-1)
	{
	    // Adds the just-dealt card for a seat without clearing what is already there. Seat 0 gets
	    // a face-up hand card sized to the current HandWidth and HandHeight and carrying carddata.
	    // Seats 1 and 2 get backs, any other value falls to the right seat's back, and carddata is
	    // ignored for every opponent.
	    UnityEngine.GameObject SendArray;
		if (player == 0)
		{
			SendArray = MySendCardPoint;
            GameObject obj = Resources.Load("Prefabs/XueLiu/Cards/Handcard/MyHandCard") as GameObject;
            obj = NGUITools.AddChild(SendArray, obj);
            obj.GetComponent<CardManager>().SetInfo(0, 0, true, 10,carddata);
		    obj.GetComponent<UIWidget>().width = HandWidth;
            obj.GetComponent<UIWidget>().height = HandHeight;
		}
		else if (player == 1)
		{
		    SendArray = LeftSendCardPoint;
            GameObject obj = Resources.Load("Prefabs/XueLiu/Cards/Handcard/LeftUserHandCard") as GameObject;
            obj = NGUITools.AddChild(SendArray, obj);
		}
		else if (player == 2)
		{
		    SendArray = TopSendCardPoint;
            GameObject obj = Resources.Load("Prefabs/XueLiu/Cards/Handcard/TopUserHandCard") as GameObject;
            obj = NGUITools.AddChild(SendArray, obj);
		}
		else
		{
		    SendArray = RightSendCardPoint;
            GameObject obj = Resources.Load("Prefabs/XueLiu/Cards/Handcard/RightUserHandCard") as GameObject;
            obj = NGUITools.AddChild(SendArray, obj);
		}
	}

    /// <summary>
    /// Entry point for peng and gang notifications. It plays the operation sound, makes the
    /// operating seat w_CurrentUser, then draws the meld. Any operateUser that is not self, left or
    /// top is treated as the right seat.
    /// </summary>
    public void AddOperateCards(int operateUser, int ProvideUser, byte cbCardData, byte cbCardMask)
    {
        if (xueliuManager.Instance != null)
        {
            xueliuManager.Instance.PlayOperateCardSound(cbCardMask, operateUser, ProvideUser);
            if (operateUser == DataManager.Instance.GameData.meChairID)
            {
                xueliuManager.Instance.w_CurrentUser = DataManager.Instance.GameData.meChairID;
                AddMyPengAndGangCards(operateUser, ProvideUser, cbCardData, cbCardMask);
            }
            else if (operateUser == xueliuManager.Instance.sPlayer)
            {
                xueliuManager.Instance.w_CurrentUser = xueliuManager.Instance.sPlayer;
                AddLeftPengAndGangCard(operateUser, ProvideUser, cbCardData, cbCardMask);
            }
            else if (operateUser == xueliuManager.Instance.dPlayer)
            {
                xueliuManager.Instance.w_CurrentUser = xueliuManager.Instance.dPlayer;
                AddTopPengAndGangCard(operateUser, ProvideUser, cbCardData, cbCardMask);
            }
            else
            {
                xueliuManager.Instance.w_CurrentUser = xueliuManager.Instance.xPlayer;
                AddRightPengAndGangCard(operateUser, ProvideUser, cbCardData, cbCardMask);
            }
        }
        else if (xueliuMatchManager.Instance != null)
        {
            xueliuMatchManager.Instance.PlayOperateCardSound(cbCardMask, operateUser, ProvideUser);
            if (operateUser == DataManager.Instance.GameData.meChairID)
            {
                xueliuMatchManager.Instance.w_CurrentUser = DataManager.Instance.GameData.meChairID;
                AddMyPengAndGangCards(operateUser, ProvideUser, cbCardData, cbCardMask);
            }
            else if (operateUser == xueliuMatchManager.Instance.sPlayer)
            {
                xueliuMatchManager.Instance.w_CurrentUser = xueliuMatchManager.Instance.sPlayer;
                AddLeftPengAndGangCard(operateUser, ProvideUser, cbCardData, cbCardMask);
            }
            else if (operateUser == xueliuMatchManager.Instance.dPlayer)
            {
                xueliuMatchManager.Instance.w_CurrentUser = xueliuMatchManager.Instance.dPlayer;
                AddTopPengAndGangCard(operateUser, ProvideUser, cbCardData, cbCardMask);
            }
            else
            {
                xueliuMatchManager.Instance.w_CurrentUser = xueliuMatchManager.Instance.xPlayer;
                AddRightPengAndGangCard(operateUser, ProvideUser, cbCardData, cbCardMask);
            }
        }
    }

    //动作 自己的操作牌 碰杠
    //玩家展示的牌
    private void AddMyPengAndGangCards(int operateUser, int ProvideUser, byte cbCardData, byte cbCardMask)
    {
        // Draws a local meld. It stops the local timer, then branches on the mask as the existing
        // comments mark it, 8 for peng and 32 for gang; any other mask changes nothing further.
        if (xueliuManager.Instance != null)
        {
            xueliuManager.Instance.StopTimer(0);
        }
        else if (xueliuMatchManager.Instance != null)
            xueliuMatchManager.Instance.StopTimer(0);
        int CardNum = cbCardData;
        var myoperatecard = MyOperateCardPoint;

        // Meld count before adding. New melds go at x = 50 + P0_Del_Oper × oldCount, so the third
        // meld (oldCount 2) sits at 50 + 2 × P0_Del_Oper.
        int oldCount = myoperatecard.transform.childCount;

        int peng = 0;
        if (cbCardMask == 8)//碰
        {
            // Removes one Exchange3Mask clone if one is present.
            if (GameObject.Find("Exchange3Mask(Clone)")!=null)
            {
                NGUITools.Destroy(GameObject.Find("Exchange3Mask(Clone)"));
            }
            if (xueliuManager.Instance != null)
            {
                xueliuManager.Instance.PlayPengGangAnima(0, 0);
            }
            else if (xueliuMatchManager.Instance != null)
            {
                xueliuMatchManager.Instance.PlayPengGangAnima(0, 0);
            }
            GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/MyPengCards") as GameObject;
            temp = NGUITools.AddChild(myoperatecard, temp);
            temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 0, +50 + XueLiuGlobal.P0_Del_Oper * oldCount, 0);

            // The container width tracks the meld count: P0_Del_Oper times the number of children,
            // plus 60.
            MyOperateCardPoint.GetComponent<UIWidget>().width = XueLiuGlobal.P0_Del_Oper * MyOperateCardPoint.transform.childCount + 60;//宽度

            //剩余牌数减去两张
            var nowcount = CardCountList[CardNum];
            // A peng shows two more copies of the value, so two leave the unseen count and two
            // leave the hand. The claimed discard itself was already counted when AddOutCard
            // played it.
            CardCountList[CardNum] = nowcount - 2;

            int[] DeleteArray =new int[2];
            DeleteArray[0] = CardNum;
            DeleteArray[1] = CardNum;

            CardIndexArray = xueliuLogic.DeleteArr(DeleteArray, CardIndexArray);//手牌删除碰牌

            #region 刷新手牌
            // Redraws the hand, then StartAnlyseTing marks which discards would reach ting, since
            // the player must discard next. Values already in AnalysedList are skipped, so this
            // relies on ClearTing having emptied it after the previous discard.
            UpsetHandCards(CardIndexArray);//刷新手牌
            StartAnlyseTing(CardIndexArray);
            #endregion

            // Recorded so RepeatFindGangIndex can later offer a bu gang on this value.
            PengList.Add(cbCardData);

            // Shows a prompt under ChatP0 and starts seat 0's timer with 22 and AutoDaPai as the
            // callback, as the existing comment notes the player now has to discard.
            string tip = "请选择你要出的牌";
            if (xueliuManager.Instance != null)
            {
                xueliuManager.Instance.AddHuTip(xueliuManager.Instance.ChatP0, tip);
                //碰牌玩家需要出牌，出牌计时器操作
                xueliuManager.Instance.SetPlayerTimer(0, 22, xueliuManager.Instance.AutoDaPai);
            }
            else if (xueliuMatchManager.Instance != null)
            {
                xueliuMatchManager.Instance.AddHuTip(xueliuMatchManager.Instance.ChatP0, tip);
                xueliuMatchManager.Instance.SetPlayerTimer(0, 22, xueliuMatchManager.Instance.AutoDaPai);
            }

        }
        else if (cbCardMask == 32)//杠
        {
            // For a gang all four copies are visible, so the code below sets the unseen count to
            // zero outright instead of subtracting.
            if (xueliuManager.Instance != null)
            {
                xueliuManager.Instance.PlayPengGangAnima(1, 0);
            }
            else if (xueliuMatchManager.Instance != null)
            {
                xueliuMatchManager.Instance.PlayPengGangAnima(1, 0);
            }
            //剩余牌数归0
            CardCountList[CardNum] = 0;

            // A provider equal to the operator means the fourth card came from the player's own
            // draw. That is either a bu gang onto an existing meld with the same Index or, when
            // none matches, an an gang.
            if (ProvideUser == operateUser)//自己抓到的牌进行明杠或者暗杠
            {

                for (int i = 0; i < oldCount; i++)
                {
                    // Compares the meld's Index with the gang value. The first match wins and the
                    // loop breaks at once, since destroying a child shifts the indices of later
                    // children.
                    if (myoperatecard.transform.GetChild(i).GetComponent<OperateCardManager>().Index == cbCardData)
                    {
                        //杠的牌有三张的情况，那就将未杠的牌的数据删除，重新添加到杠的牌上
                        peng++;
                        // 明杠预制体
                        GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/MyGangCards") as GameObject;
                        temp = NGUITools.AddChild(myoperatecard, temp);
                        // The gang prefab takes the matched meld's position, and the old meld is
                        // then destroyed. The width is computed after Destroy has detached it, so
                        // the old meld is not counted; one copy then leaves the hand, and the send
                        // area is cleared.
                        var pos = myoperatecard.transform.GetChild(i).transform.localPosition;
                        temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 1, pos.x, pos.y);
                        NGUITools.Destroy(myoperatecard.transform.GetChild(i));
                        MyOperateCardPoint.GetComponent<UIWidget>().width = XueLiuGlobal.P0_Del_Oper * MyOperateCardPoint.transform.childCount + 60;//宽度
                        ClearSendCard(0);//清除补杠出来的牌
                        //杠牌时候将玩家手牌中的一张牌删除
                        int[] test1 = new int[1];
                        test1[0] = CardNum;
                        CardIndexArray = xueliuLogic.DeleteArr(test1, CardIndexArray);//手牌删除碰牌
                        UpsetHandCards(CardIndexArray);
                        // Logs the hand through the static Instance, which is this object only
                        // when it is the singleton.
                        xueliuLogic.ShowCardData("补杠完成，更新手牌", Instance.CardIndexArray); 
                        break;
                    }
                }
                // An gang: the meld goes after the existing ones, and four copies are removed from
                // CardIndexArray before the hand is redrawn.
                if (peng == 0)//可能是暗杠
                {
                    GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/MyAnGangCards") as GameObject;
                    temp = NGUITools.AddChild(myoperatecard, temp);
                    int[] test = new int[4];
                    temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 1, +50 + XueLiuGlobal.P0_Del_Oper * oldCount, 0);

                    MyOperateCardPoint.GetComponent<UIWidget>().width = XueLiuGlobal.P0_Del_Oper * MyOperateCardPoint.transform.childCount + 60;//宽度

                    for (int i = 0; i < 4; i++)
                    {
                        test[i] = cbCardData;
                    }
                    ClearSendCard(0);//清除暗杠出来的牌
                    CardIndexArray = xueliuLogic.DeleteArr(test, CardIndexArray);//手牌删除碰牌
                    UpsetHandCards(CardIndexArray);//刷新手牌
                }
            }
            else//别人抓到的牌进行直接杠
            {
                // Gang on another seat's discard: three copies leave the hand, and the claimed
                // discard supplies the fourth.
                GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/MyGangCards") as GameObject;
                temp = NGUITools.AddChild(myoperatecard, temp);
                temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 1, +50 + XueLiuGlobal.P0_Del_Oper * oldCount, 0);
                MyOperateCardPoint.GetComponent<UIWidget>().width = XueLiuGlobal.P0_Del_Oper * MyOperateCardPoint.transform.childCount + 60;//宽度
                int[] test = new int[3];
                test[0] = CardNum;
                test[1] = CardNum;
                test[2] = CardNum;
                CardIndexArray = xueliuLogic.DeleteArr(test, CardIndexArray);//手牌删除碰牌
                UpsetHandCards(CardIndexArray);//刷新手牌
            }
        }
    }

    //动作 右家操作牌 碰杠牌 
    private void AddRightPengAndGangCard(int operateUser, int ProvideUser, byte cbCardData, byte cbCardMask)
    {
        // Right-seat melds stack from y 0 in steps of P13_Del_Oper × oldCount. A peng shrinks the
        // hand backs by three through UpsetUserHandCards and takes two from the unseen count.
        int day = cbCardData;
        var PengOrGangCards = RightOperateCardPoint;
        int oldCount = PengOrGangCards.transform.childCount;
        if (cbCardMask == 8)//碰
        {
            UpsetUserHandCards(operateUser, cbCardMask);
            if (xueliuManager.Instance != null)
            {
                xueliuManager.Instance.PlayPengGangAnima(0, 3);
            }
            else if (xueliuMatchManager.Instance != null)
            {
                xueliuMatchManager.Instance.PlayPengGangAnima(0, 3);
            }
            GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/RightUserPengCards") as GameObject;
            temp = NGUITools.AddChild(PengOrGangCards, temp);
            temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 0, 0, XueLiuGlobal.P13_Del_Oper * oldCount);
            //剩余牌数减去两张
            var nowcount = CardCountList[day];
            CardCountList[day] = nowcount - 2;
        }
        else if(cbCardMask == 32)//杠
        {
            if (xueliuManager.Instance != null)
            {
                xueliuManager.Instance.PlayPengGangAnima(1, 3);
            }
            else if (xueliuMatchManager.Instance != null)
            {
                xueliuMatchManager.Instance.PlayPengGangAnima(1, 3);
            }
            //剩余牌数减去剩余
            CardCountList[day] = 0;
            // A bu gang swaps the matching meld in place and clears the right send area, leaving
            // the hand backs alone. An an gang or a direct gang shrinks the backs by the fixed
            // three and adds a new meld at the next slot.
            if (ProvideUser == operateUser)//自己抓到的牌进行杠
            {
                int peng = 0;
                for (int i = 0; i < oldCount; i++)
                {
                    if (PengOrGangCards.transform.GetChild(i).GetComponent<OperateCardManager>().Index == cbCardData)
                    {
                        isbuGang = true;//补杠
                        //杠的牌有三张的情况，那就将未杠的牌的数据删除，重新添加到杠的牌上
                        peng++;
                        // 明杠预制体
                        GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/RightUserGangCards") as GameObject;
                        temp = NGUITools.AddChild(PengOrGangCards, temp);
                        var pos = PengOrGangCards.transform.GetChild(i).transform.localPosition;
                        temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 1, pos.x, pos.y);
                        NGUITools.Destroy(PengOrGangCards.transform.GetChild(i));

                        ClearSendCard(3);//清除补杠出来的牌
                        break;
                    }
                }
                if (peng == 0)//暗杠
                {
                    UpsetUserHandCards(operateUser, cbCardMask);
                    GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/RightUserAnGangCards") as GameObject;
                    temp = NGUITools.AddChild(PengOrGangCards, temp);
                    temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 1, 0, XueLiuGlobal.P13_Del_Oper * oldCount);
                }
            }
            else//别人抓到的牌进行直接杠
            {
                UpsetUserHandCards(operateUser, cbCardMask);
                GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/RightUserGangCards") as GameObject;
                temp = NGUITools.AddChild(PengOrGangCards, temp);
                temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 1, 0, XueLiuGlobal.P13_Del_Oper * oldCount);
            }
        }
    }

    //动作 上家操作牌 碰杠牌
    private void AddTopPengAndGangCard(int operateUser, int ProvideUser, byte cbCardData, byte cbCardMask)
    {
        // Top-seat melds run leftward from x −80 in steps of P2_Del_Oper; the peng, bu gang, an
        // gang and direct gang handling is otherwise the same as for the right seat.
        var PengOrGangCards = TopOperateCardPoint;
        int oldCount = PengOrGangCards.transform.childCount;
        int day = cbCardData;
        if (cbCardMask == 8)//碰
        {
            UpsetUserHandCards(operateUser, cbCardMask);
            if (xueliuManager.Instance != null)
            {
                xueliuManager.Instance.PlayPengGangAnima(0, 2);
            }
            else if (xueliuMatchManager.Instance != null)
            {
                xueliuMatchManager.Instance.PlayPengGangAnima(0, 2);
            }
            GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/TopUserPengCards") as GameObject;
            temp = NGUITools.AddChild(PengOrGangCards, temp);
            temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 0, -80 - XueLiuGlobal.P2_Del_Oper * oldCount, 0);
            //剩余牌数减去两张
            var nowcount = CardCountList[day];
            CardCountList[day] = nowcount - 2;
        }
        else if(cbCardMask == 32)//杠
        {
            if (xueliuManager.Instance != null)
            {
                xueliuManager.Instance.PlayPengGangAnima(1, 2);
            }
            else if (xueliuMatchManager.Instance != null)
            {
                xueliuMatchManager.Instance.PlayPengGangAnima(1, 2);
            }
            //剩余牌数减去剩余
            CardCountList[day] = 0;
            if (ProvideUser == operateUser)
            {
                int peng = 0;
                for (int i = 0; i < oldCount; i++)
                {
                    if (PengOrGangCards.transform.GetChild(i).GetComponent<OperateCardManager>().Index == cbCardData)
                    {
                        //杠的牌有三张的情况，那就将未杠的牌的数据删除，重新添加到杠的牌上
                        isbuGang = true;//补杠
                        peng++;
                        // 明杠预制体
                        GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/TopUserGangCards") as GameObject;
                        temp = NGUITools.AddChild(PengOrGangCards, temp);
                        var pos = PengOrGangCards.transform.GetChild(i).transform.localPosition;
                        temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 1, pos.x, pos.y);
                        NGUITools.Destroy(PengOrGangCards.transform.GetChild(i));

                        ClearSendCard(2);//清除补杠出来的牌
                        break;
                    }
                }
                if (peng == 0)//可能是暗杠
                {
                    UpsetUserHandCards(operateUser, cbCardMask);
                    GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/TopUserAnGangCards") as GameObject;
                    temp = NGUITools.AddChild(PengOrGangCards, temp);
                    temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 1, -80 - XueLiuGlobal.P2_Del_Oper * oldCount, 0);
                }
            }
            else//别人抓到的牌进行直接杠
            {
                UpsetUserHandCards(operateUser, cbCardMask);
                GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/TopUserGangCards") as GameObject;
                temp = NGUITools.AddChild(PengOrGangCards, temp);
                temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 1, -80 - XueLiuGlobal.P2_Del_Oper * oldCount, 0);
            }
        }
    }

    //动作 左家碰杠牌
    private void AddLeftPengAndGangCard(int operateUser, int ProvideUser, byte cbCardData, byte cbCardMask)
    {
        // Left seat works like the right seat, with melds stacked from y 0 by P13_Del_Oper ×
        // oldCount under the left container.
        var PengOrGangCards = LeftOperateCardPoint;
        int oldCount = PengOrGangCards.transform.childCount;
        int day = cbCardData;
        if (cbCardMask == 8)//碰
        {
            UpsetUserHandCards(operateUser, cbCardMask);
            if (xueliuManager.Instance != null)
            {
                xueliuManager.Instance.PlayPengGangAnima(0, 1);
            }
            else if (xueliuMatchManager.Instance != null)
            {
                xueliuMatchManager.Instance.PlayPengGangAnima(0, 1);
            }
            GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/LeftUserPengCards") as GameObject;
            temp = NGUITools.AddChild(PengOrGangCards, temp);
            temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 0, 0, XueLiuGlobal.P13_Del_Oper * oldCount);
            //剩余牌数减去两张
            var nowcount = CardCountList[day];
            CardCountList[day] = nowcount - 2;
        }
        else if(cbCardMask == 32)//杠
        {
            if (xueliuManager.Instance != null)
            {
                xueliuManager.Instance.PlayPengGangAnima(1, 1);
            }
            else if (xueliuMatchManager.Instance != null)
            {
                xueliuMatchManager.Instance.PlayPengGangAnima(1, 1);
            }
            //剩余牌数减去剩余
            CardCountList[day] = 0;
            if (ProvideUser == operateUser)
            {
                int peng = 0;
                for (int i = 0; i < oldCount; i++)
                {
                    if (PengOrGangCards.transform.GetChild(i).GetComponent<OperateCardManager>().Index == cbCardData)
                    {
                        //杠的牌有三张的情况，那就将未杠的牌的数据删除，重新添加到杠的牌上
                        isbuGang = true;//补杠
                        peng++;
                        // 明杠预制体
                        GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/LeftUserGangCards") as GameObject;
                        temp = NGUITools.AddChild(PengOrGangCards, temp);
                        var pos = PengOrGangCards.transform.GetChild(i).transform.localPosition;
                        temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 1, pos.x, pos.y);
                        NGUITools.Destroy(PengOrGangCards.transform.GetChild(i));
                        ClearSendCard(1);//清除补杠出来的牌
                        break;
                    }
                }
                if (peng == 0)//可能是暗杠
                {
                    UpsetUserHandCards(operateUser, cbCardMask);
                    GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/LeftUserAnGangCards") as GameObject;
                    temp = NGUITools.AddChild(PengOrGangCards, temp);
                    temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 1, 0, XueLiuGlobal.P13_Del_Oper * oldCount);
                }
            }
            else//别人抓到的牌进行直接杠
            {
                UpsetUserHandCards(operateUser, cbCardMask);
                GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/LeftUserGangCards") as GameObject;
                temp = NGUITools.AddChild(PengOrGangCards, temp);
                temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 1, 0, XueLiuGlobal.P13_Del_Oper * oldCount);
            }
        }
    }

    /// <summary>
    /// 控制显示胡牌的牌面
    /// </summary>
    public void AddHuCard(int chairID, int provider, int carddata)
    {
        // Routes a hu card to the seat's hu area; a chair that matches no seat is ignored.
        if (xueliuManager.Instance != null)
        {
            if (chairID == DataManager.Instance.GameData.meChairID)
            {
                AddMyHuCard(carddata, chairID, provider);
            }
            else if (chairID == xueliuManager.Instance.sPlayer)
            {
                AddLeftHuCard(carddata, chairID, provider);
            }
            else if (chairID == xueliuManager.Instance.dPlayer)
            {
                AddTopHuCard(carddata, chairID, provider);
            }
            else if (chairID == xueliuManager.Instance.xPlayer)
            {
                AddRightHuCard(carddata, chairID, provider);
            }
        }
        else if (xueliuMatchManager.Instance != null)
        {
            if (chairID == DataManager.Instance.GameData.meChairID)
            {
                AddMyHuCard(carddata, chairID, provider);
            }
            else if (chairID == xueliuMatchManager.Instance.sPlayer)
            {
                AddLeftHuCard(carddata, chairID, provider);
            }
            else if (chairID == xueliuMatchManager.Instance.dPlayer)
            {
                AddTopHuCard(carddata, chairID, provider);
            }
            else if (chairID == xueliuMatchManager.Instance.xPlayer)
            {
                AddRightHuCard(carddata, chairID, provider);
            }
        }
    }
    //左家
    private void AddLeftHuCard(int cardData, int operateuser, int provideruser)
    {
        // Activates the left hu area and stacks cards downward: the first at y −37, each later one
        // P13_Del_Hu_W lower.
        LeftHuCardPoint.SetActive(true);
        var point = LeftHuCardPoint;
        int oldCount = LeftHuCardPoint.transform.childCount;
        float offsetY = -oldCount * XueLiuGlobal.P13_Del_Hu_W - 37;
        GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/HuCard/LeftHuCard") as GameObject;
        temp = NGUITools.AddChild(point, temp);
        temp.GetComponent<CardManager>().SetInfo(0, offsetY, false, point.transform.childCount,cardData);

        Transform temptip = null;
        // Equal operator and provider means zimo: the zimotip child is shown and hutip hidden.
        // Otherwise hutip stays and its sprite becomes an arrow toward the providing seat; a
        // provider matching no listed seat keeps the prefab's sprite. Both children must exist in
        // the prefab, because the FindChild results are used without a null check.
        if (operateuser == provideruser)//自摸
        {
            temptip = temp.transform.FindChild("zimotip");
            temptip.gameObject.SetActive(true);
            var tiptemp = temp.transform.FindChild("hutip");
            tiptemp.gameObject.SetActive(false);
        }
        else//点炮
        {
            temptip = temp.transform.FindChild("hutip");
            if (xueliuManager.Instance != null)
            {
                if (provideruser == xueliuManager.Instance.dPlayer)//上家
                {
                    temptip.GetComponent<UISprite>().spriteName = "topArr";
                }
                else if (provideruser == xueliuManager.Instance.xPlayer)//右家
                {
                    temptip.GetComponent<UISprite>().spriteName = "rightArr";
                }
                else if (provideruser == DataManager.Instance.GameData.meChairID)//自己
                {
                    temptip.GetComponent<UISprite>().spriteName = "downArr";
                }
            }
            else if (xueliuMatchManager.Instance != null)
            {
                if (provideruser == xueliuMatchManager.Instance.dPlayer)//上家
                {
                    temptip.GetComponent<UISprite>().spriteName = "topArr";
                }
                else if (provideruser == xueliuMatchManager.Instance.xPlayer)//右家
                {
                    temptip.GetComponent<UISprite>().spriteName = "rightArr";
                }
                else if (provideruser == DataManager.Instance.GameData.meChairID)//自己
                {
                    temptip.GetComponent<UISprite>().spriteName = "downArr";
                }
            }
        }
    }
    //右家
    private void AddRightHuCard(int cardData, int operateuser, int provideruser)
    {
        // Right seat uses the same stacking and arrow rules as the left, with the left seat among
        // the possible providers instead of the right.
        RightHuCardPoint.SetActive(true);
        var point = RightHuCardPoint;
        int oldCount = RightHuCardPoint.transform.childCount;
        float offsetY = -oldCount * XueLiuGlobal.P13_Del_Hu_W - 37;
        GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/HuCard/RightHuCard") as GameObject;
        temp = NGUITools.AddChild(point, temp);
        temp.GetComponent<CardManager>().SetInfo(0, offsetY, false, point.transform.childCount,cardData);
        Transform temptip = null;
        if (operateuser == provideruser)//自摸
        {
            temptip = temp.transform.FindChild("zimotip");
            temptip.gameObject.SetActive(true);
            var tiptemp = temp.transform.FindChild("hutip");
            tiptemp.gameObject.SetActive(false);
        }
        else//点炮
        {
            temptip = temp.transform.FindChild("hutip");
            if (xueliuManager.Instance != null)
            {
                if (provideruser == xueliuManager.Instance.dPlayer)//上家
                {
                    temptip.GetComponent<UISprite>().spriteName = "topArr";
                }
                else if (provideruser == xueliuManager.Instance.sPlayer)//左家
                {
                    temptip.GetComponent<UISprite>().spriteName = "leftArr";
                }
                else if (provideruser == DataManager.Instance.GameData.meChairID)//自己
                {
                    temptip.GetComponent<UISprite>().spriteName = "downArr";
                }
            }
            else if (xueliuMatchManager.Instance != null)
            {
                if (provideruser == xueliuMatchManager.Instance.dPlayer)//上家
                {
                    temptip.GetComponent<UISprite>().spriteName = "topArr";
                }
                else if (provideruser == xueliuMatchManager.Instance.sPlayer)//左家
                {
                    temptip.GetComponent<UISprite>().spriteName = "leftArr";
                }
                else if (provideruser == DataManager.Instance.GameData.meChairID)//自己
                {
                    temptip.GetComponent<UISprite>().spriteName = "downArr";
                }
            }
        }
    }
    //上家
    private void AddTopHuCard(int cardData, int operateuser, int provideruser)
    {
        // Top hu cards use two rows, with W standing for P2_Del_Hu_W. The first five run leftward
        // from x −53 at y 2; from the sixth on, the second row starts under the fifth slot and
        // runs back to the right at y −(P2_Del_Hu_H + 15). For oldCount 5 the card lands at x −4W
        // − 53, and for oldCount 6 at −3W − 53.
        TopHuCardPoint.SetActive(true);
        var point = TopHuCardPoint;
        int oldCount = TopHuCardPoint.transform.childCount;
        GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/HuCard/TopHuCard") as GameObject;
        temp = NGUITools.AddChild(point, temp);
        if (oldCount < 5)
        {
            float offsetX = (-oldCount * XueLiuGlobal.P2_Del_Hu_W -53);
            temp.GetComponent<CardManager>().SetInfo(offsetX, 2, false, point.transform.childCount,cardData);
        }
        else
        {
            float OffsetX =  (-4 * XueLiuGlobal.P2_Del_Hu_W-53)+ (oldCount-5) * XueLiuGlobal.P2_Del_Hu_W;
            float OffsetY = -(XueLiuGlobal.P2_Del_Hu_H+15);
            temp.GetComponent<CardManager>().SetInfo(OffsetX, OffsetY, false, point.transform.childCount,cardData);
        }

        Transform temptip = null;
        if (operateuser == provideruser)//自摸
        {
            temptip = temp.transform.FindChild("zimotip");
            temptip.gameObject.SetActive(true);
            var tiptemp = temp.transform.FindChild("hutip");
            tiptemp.gameObject.SetActive(false);
        }
        else//点炮
        {
            temptip = temp.transform.FindChild("hutip");
            if (xueliuManager.Instance != null)
            {
                if (provideruser == xueliuManager.Instance.xPlayer)//右家
                {
                    temptip.GetComponent<UISprite>().spriteName = "rightArr";
                }
                else if (provideruser == xueliuManager.Instance.sPlayer)//左家
                {
                    temptip.GetComponent<UISprite>().spriteName = "leftArr";
                }
                else if (provideruser == DataManager.Instance.GameData.meChairID)//自己
                {
                    temptip.GetComponent<UISprite>().spriteName = "downArr";
                }
            }
            else if (xueliuMatchManager.Instance != null)
            {
                if (provideruser == xueliuMatchManager.Instance.xPlayer)//右家
                {
                    temptip.GetComponent<UISprite>().spriteName = "rightArr";
                }
                else if (provideruser == xueliuMatchManager.Instance.sPlayer)//左家
                {
                    temptip.GetComponent<UISprite>().spriteName = "leftArr";
                }
                else if (provideruser == DataManager.Instance.GameData.meChairID)//自己
                {
                    temptip.GetComponent<UISprite>().spriteName = "downArr";
                }
            }
        }


    }
    //自己
    private void AddMyHuCard(int cardData, int operateuser, int provideruser)
    {
        // Local hu cards run right from x 53 at y 13 in steps of P0_Del_Hu_W; a card won from any
        // of the three other seats gets the matching arrow.
        MyHuCardPoint.SetActive(true);
        var point = MyHuCardPoint;
        int oldCount = MyHuCardPoint.transform.childCount;
        float offsetX = oldCount * XueLiuGlobal.P0_Del_Hu_W+53;

        GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/HuCard/MyHuCard") as GameObject;
        temp = NGUITools.AddChild(point, temp);
        temp.GetComponent<CardManager>().SetInfo(offsetX, 13, false, point.transform.childCount,cardData);

        Transform temptip = null;
        if (operateuser == provideruser)//自摸
        {
            temptip = temp.transform.FindChild("zimotip");
            temptip.gameObject.SetActive(true);
            var tiptemp = temp.transform.FindChild("hutip");
            tiptemp.gameObject.SetActive(false);
        }
        else//点炮
        {
            temptip = temp.transform.FindChild("hutip");
            if (xueliuManager.Instance != null)
            {
                if (provideruser == xueliuManager.Instance.dPlayer)//上家
                {
                    temptip.GetComponent<UISprite>().spriteName = "topArr";
                }
                else if (provideruser == xueliuManager.Instance.sPlayer)//左家
                {
                    temptip.GetComponent<UISprite>().spriteName = "leftArr";
                }
                else if (provideruser == xueliuManager.Instance.xPlayer)//右家
                {
                    temptip.GetComponent<UISprite>().spriteName = "rightArr";
                }
            }
            else if (xueliuMatchManager.Instance != null)
            {
                if (provideruser == xueliuMatchManager.Instance.dPlayer)//上家
                {
                    temptip.GetComponent<UISprite>().spriteName = "topArr";
                }
                else if (provideruser == xueliuMatchManager.Instance.sPlayer)//左家
                {
                    temptip.GetComponent<UISprite>().spriteName = "leftArr";
                }
                else if (provideruser == xueliuMatchManager.Instance.xPlayer)//右家
                {
                    temptip.GetComponent<UISprite>().spriteName = "rightArr";
                }
            }
        }
    }

    /// <summary>
    /// 获取操作过的牌
    /// </summary>
    ///  得到杠碰的牌
    public int[] GetOperateCards()
    {
        // Returns the Index of each local meld in child order, or null when there are none;
        // TingCard passes the result straight to IsHuaZhu.
        int count = MyOperateCardPoint.transform.childCount;

        if (count == 0)
        {
            return null;
        }
        else
        {
            int[] cards = new int[count];
            for (int i = 0; i < count; i++)
            {

                cards[i] = MyOperateCardPoint.transform.GetChild(i).GetComponent<OperateCardManager>().Index;
            }

            return cards;
        }
    }

    /// <summary>
    /// Draws a local peng or gang meld at the next slot and updates the width, with no sound,
    /// animation, count or hand changes. Masks other than 8 and 32 do nothing.
    /// </summary>
    public void addCurrentOperate(byte cbCardData, byte cbCardMask)
    {
        var point = MyOperateCardPoint;
        int oldCount = point.transform.childCount;
        if (cbCardMask == 8)//碰
        {
			GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/MyPengCards") as GameObject;
            temp = NGUITools.AddChild(point, temp);
            temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 0, +50 + XueLiuGlobal.P0_Del_Oper * oldCount, 0);
            MyOperateCardPoint.GetComponent<UIWidget>().width = XueLiuGlobal.P0_Del_Oper * MyOperateCardPoint.transform.childCount + 60;//宽度
        }
        else if(cbCardMask == 32)//杠
        {
            GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/MyGangCards") as GameObject;
            temp = NGUITools.AddChild(point, temp);
            temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 1, +50 + XueLiuGlobal.P0_Del_Oper * oldCount, 0);
            MyOperateCardPoint.GetComponent<UIWidget>().width = XueLiuGlobal.P0_Del_Oper * MyOperateCardPoint.transform.childCount + 60;//宽度
        }
    }

    /// <summary>
    /// Left-seat version of the same drawing. The sprite-name lookup indexes LeftUserSpriteName by
    /// the card value, so the value must lie within that array's bounds.
    /// </summary>
    public void addLeftOperate(byte cbCardData, byte cbCardMask)
    {
        var point = LeftOperateCardPoint;
        int oldCount = point.transform.childCount;
        string index = xueliuLogic.LeftUserSpriteName[cbCardData];
        if (cbCardMask == 8)//碰
        {
			GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/LeftUserPengCards") as GameObject;
            temp = NGUITools.AddChild(point, temp);
            temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 0, 0, XueLiuGlobal.P13_Del_Oper * oldCount);
        }
        else if(cbCardMask == 32)//杠
        {
            GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/LeftUserGangCards") as GameObject;
            temp = NGUITools.AddChild(point, temp);
            temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 1, 0, XueLiuGlobal.P13_Del_Oper * oldCount);
        }
    }

    /// <summary>
    /// Top-seat version, using the leftward x layout from −80; TopUserSpriteName is indexed by the
    /// card value in the same way.
    /// </summary>
    public void addTopOperate(byte cbCardData, byte cbCardMask)
    {
        var point = TopOperateCardPoint;
        int oldCount = point.transform.childCount;
        string index = xueliuLogic.TopUserSpriteName[cbCardData];
        if (cbCardMask == 8)//碰
        {
			GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/TopUserPengCards") as GameObject;
            temp = NGUITools.AddChild(point, temp);
            temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 0, -80 - XueLiuGlobal.P2_Del_Oper * oldCount, 0);
        }
        else if(cbCardMask == 32)//杠
        {
            GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/TopUserGangCards") as GameObject;
            temp = NGUITools.AddChild(point, temp);
            temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 1, -80 - XueLiuGlobal.P2_Del_Oper * oldCount, 0);
        }
    }

    /// <summary>
    /// Right-seat version, using the same y stacking as AddRightPengAndGangCard.
    /// </summary>
    public void addRightOperate(byte cbCardData, byte cbCardMask)
    {
        var point = RightOperateCardPoint;
        int oldCount = point.transform.childCount;
        string index = xueliuLogic.RightUserSpriteName[cbCardData];
        if (cbCardMask == 8)//碰
        {
			GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/RightUserPengCards") as GameObject;
            temp = NGUITools.AddChild(point, temp);
            temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 0, 0, XueLiuGlobal.P13_Del_Oper * oldCount);
        }
        else if(cbCardMask == 32)//杠
        {
			GameObject temp = Resources.Load("Prefabs/XueLiu/Cards/OperateCard/RightUserGangCards") as GameObject;
            temp = NGUITools.AddChild(point, temp);
            temp.GetComponent<OperateCardManager>().Setinfo(cbCardData, 1, 0, XueLiuGlobal.P13_Del_Oper * oldCount);
        }
    }

    #region 清理牌区域

    //清除牌 
    public void ClearHandUserCard(int player)
    {
        // Maps seat numbers as 0 self, 1 left, 2 top and anything else right; seat 0 uses the
        // manager's CurrentHandCardPoint. One of the two managers must exist, since temp is used
        // without a null check.
        GameObject temp = null;
        if (xueliuManager.Instance != null)
        {
            if (player == 0)
            {
                temp = xueliuManager.Instance.CurrentHandCardPoint;
            }
            else if (player == 1)
            {
                temp = xueliuManager.Instance.LeftHandCardPoint;
            }
            else if (player == 2)
            {
                temp = xueliuManager.Instance.TopHandCardPoint;
            }
            else
            {
                temp = xueliuManager.Instance.RightHandCardPoint;
            }
        }
        else if (xueliuMatchManager.Instance != null)
        {
            if (player == 0)
            {
                temp = xueliuMatchManager.Instance.CurrentHandCardPoint;
            }
            else if (player == 1)
            {
                temp = xueliuMatchManager.Instance.LeftHandCardPoint;
            }
            else if (player == 2)
            {
                temp = xueliuMatchManager.Instance.TopHandCardPoint;
            }
            else
            {
                temp = xueliuMatchManager.Instance.RightHandCardPoint;
            }
        }
       
        // The loop ends only because NGUITools.Destroy detaches each child at once, as in
        // ClearShowCards.
        while (temp.transform.childCount > 0)
        {
            NGUITools.Destroy(temp.transform.GetChild(0));
        }
    }


    //清除一方的操作牌
    public void ClearOperateUserCard(int player)
    {
        // Uses the same seat mapping on this class's own meld containers; this method and the
        // send, out and hu clear methods below need no manager.
        if (player == 0)
        {
            while (MyOperateCardPoint.transform.childCount > 0)
            {
                NGUITools.Destroy(MyOperateCardPoint.transform.GetChild(0));
            }
        }
        else if (player == 1)
        {
            while (LeftOperateCardPoint.transform.childCount > 0)
            {
                NGUITools.Destroy(LeftOperateCardPoint.transform.GetChild(0));
            }

        }
        else if (player == 2)
        {
            while (TopOperateCardPoint.transform.childCount > 0)
            {
                NGUITools.Destroy(TopOperateCardPoint.transform.GetChild(0));
            }

        }
        else
        {
            while (RightOperateCardPoint.transform.childCount > 0)
            {
                NGUITools.Destroy(RightOperateCardPoint.transform.GetChild(0));
            }
        }
    }

    //清除发牌区的牌
    public void ClearSendCard(int player)//清理玩家的发牌
    {
        // Empties one seat's dealt-card container; it is called after each discard and after local
        // and opponent bu gangs.
        if (player == 0)
        {
            while (MySendCardPoint.transform.childCount > 0)
            {
                NGUITools.Destroy(MySendCardPoint.transform.GetChild(0));
            }
        }
        else if (player == 1)
        {
            while (LeftSendCardPoint.transform.childCount > 0)
            {
                NGUITools.Destroy(LeftSendCardPoint.transform.GetChild(0));
            }

        }
        else if (player == 2)
        {
            while (TopSendCardPoint.transform.childCount > 0)
            {
                NGUITools.Destroy(TopSendCardPoint.transform.GetChild(0));
            }

        }
        else
        {
            while (RightSendCardPoint.transform.childCount > 0)
            {
                NGUITools.Destroy(RightSendCardPoint.transform.GetChild(0));
            }
        }
    }

    //清除出牌区的牌
    public void ClearOutCard(int player)
    {
        // Empties one seat's discard container, after which AddOutCard's row layout starts again
        // from slot 0.
        if (player == 0)
        {
            while (MyOutCardPoint.transform.childCount > 0)
            {
                NGUITools.Destroy(MyOutCardPoint.transform.GetChild(0));
            }
        }
        else if (player == 1)
        {
            while (LeftOutCardPoint.transform.childCount > 0)
            {
                NGUITools.Destroy(LeftOutCardPoint.transform.GetChild(0));
            }

        }
        else if (player == 2)
        {
            while (TopOutCardPoint.transform.childCount > 0)
            {
                NGUITools.Destroy(TopOutCardPoint.transform.GetChild(0));
            }

        }
        else
        {
            while (RightOutCardPoint.transform.childCount > 0)
            {
                NGUITools.Destroy(RightOutCardPoint.transform.GetChild(0));
            }
        }
    }

    //清除一方的胡牌
    public void ClearHuCard(int player)
    {
        // Removes one seat's hu cards but leaves the container active; ClearData deactivates the
        // containers separately.
        if (player == 0)
        {
            while (MyHuCardPoint.transform.childCount > 0)
            {
                NGUITools.Destroy(MyHuCardPoint.transform.GetChild(0));
            }

        }
        else if (player == 1)
        {
            while (LeftHuCardPoint.transform.childCount > 0)
            {
                NGUITools.Destroy(LeftHuCardPoint.transform.GetChild(0));
            }

        }
        else if (player == 2)
        {
            while (TopHuCardPoint.transform.childCount > 0)
            {
                NGUITools.Destroy(TopHuCardPoint.transform.GetChild(0));
            }

        }
        else
        {
            while (RightHuCardPoint.transform.childCount > 0)
            {
                NGUITools.Destroy(RightHuCardPoint.transform.GetChild(0));
            }
        }
    }
    #endregion
    #region --- 听牌分析 ---  



    /// <summary>
    /// 开始分析当前的牌
    /// </summary>
    /// <param name="cards"> 需要分析的牌 </param>
    private List<int> StartAnalyse(int[] cards)
    {
        // For every value in xueliuLogic.CardIndex, adds one copy to the sorted hand and checks
        // whether the result can win: first with triplets removed before sequences, then, if the
        // new hand holds three equal cards, with sequences first. Each winning value is listed
        // once. For the hand 5,5,6,7, adding 8 leaves the pair 5,5 and the sequence 6,7,8, so 8 is
        // listed; adding 6 leaves no valid split, so 6 is not.
        List<int> cardList = new List<int>();
        cards = xueliuLogic.SortCard(cards);

        int tingNum = 0;                                  // 用于保存是不是所有的牌都已经分析完成 
        int nDelIndex;
        for (int i = 0; i < xueliuLogic.CardIndex.Length; i++)
        {
            
            nDelIndex = xueliuLogic.CardIndex[i];
            int[] nTempCards = cards;
            nTempCards = xueliuLogic.AddItem(nDelIndex, cards);
            nTempCards = xueliuLogic.SortCard(nTempCards);
            // Both counters are fields shared with FindJiangCard and TingCard, so they are reset
            // before every attempt; FindJiangCard then sets JiangNumber again.
            JiangCount = 0;
            JiangNumber = 0;
            if (TingCard(FindJiangCard(nTempCards), nTempCards, 0))    //听牌了
            {

                tingNum++;     //如果听牌了，这个记录加的1

                int numCheck = 0;
                for (int j = 0; j < cardList.Count; j++)
                {
                    if (nDelIndex == cardList[j])
                    {
                        numCheck++;

                    }
                }
                if (numCheck == 0)
                {
                    cardList.Add(nDelIndex);
                }
            }
            // The second pass removes sequences before triplets, because the greedy helpers can
            // split the same cards differently depending on which kind is taken first.
            if (IsHaveThree(nTempCards))//判断是否有三张一样的牌
            {
                JiangCount = 0;
                JiangNumber = 0;
                if (TingCard(FindJiangCard(nTempCards), nTempCards, 1))
                {

                    tingNum++;

                    int numCheck = 0;
                    for (int j = 0; j < cardList.Count; j++)
                    {
                        if (nDelIndex == cardList[j])
                        {
                            numCheck++;
                        }
                    }
                    if (numCheck == 0)
                    {
                        cardList.Add(nDelIndex);
                    }
                }
            }
        }

        return cardList;
    }



    /// <summary>
    /// 判断一组牌的组合是不是合理
    /// </summary>
    /// <param name="JiangArray"></param>
    /// <param name="Cards"></param>
    /// <param name="type"> 0.先删除刻子，后删除顺子 1.先删除顺子后删除刻子 </param>
    /// <returns></returns>
    private bool TingCard(int[] JiangArray, int[] Cards, int type)
    {
        // When xueliuLogic.IsHuaZhu reports true for these cards together with the meld values
        // from GetOperateCards (null when there are no melds), no split is tried.
        if (xueliuLogic.IsHuaZhu(Cards,GetOperateCards()))
        {
            return false;
        }
        int[] deleteArray = Cards;

        // Tries each pair value found by FindJiangCard in turn, each time removing two copies from
        // the full Cards, so a failed attempt does not affect the next. With no pair found,
        // JiangNumber is 0, the loop is skipped and the hand cannot win.
        while (JiangCount < JiangNumber)
        {
            // 待删除牌

            int[] DeleteArray = new int[2];
            DeleteArray[0] = JiangArray[JiangCount];
            DeleteArray[1] = JiangArray[JiangCount];

            JiangCount++;

            deleteArray = xueliuLogic.DeleteArr(DeleteArray, Cards);

            // A null result from DeleteArr is taken to mean nothing is left, so the cards were
            // exactly the pair.
            if (deleteArray == null) // 除了将牌外，其它牌都删除
            {
                return true;
            }
            deleteArray = xueliuLogic.SortCard(deleteArray);


            // Type 0 strips triplets then sequences, and type 1 the reverse. Both helpers re-sort
            // and recurse, and a null result means every card was used.
            if (type == 0)
            {
                deleteArray = DeleteAllThree(deleteArray); 	 // 删除所有刻子牌

                deleteArray = DeleteAllLine(deleteArray);     // 删除所有顺子牌
            }
            else
            {
                deleteArray = DeleteAllLine(deleteArray);  // 删除所有顺子牌

                deleteArray = DeleteAllThree(deleteArray); 	 // 删除所有刻子牌
            }


            if (deleteArray == null)
            {
                //剩下的牌都是顺子或者刻子
                return true;
            }
        }
        //还有剩余的牌
        return false;
    }
    #endregion

    /// <summary>
    /// 删除所有刻子牌
    /// </summary>
    private int[] DeleteAllThree(int[] cards)
    {
        // Greedily removes the first three equal neighbours in the sorted array, re-sorts and
        // recurses until none remain; null means the cards ran out. For 3,3,3,4,4,4,7 it removes
        // both triplets and returns 7.
        int[] deleteArray = cards;

        int[] temp = new int[3];

        if (deleteArray == null)
        {
            return null;
        }


        // After a recursive call, the loop keeps scanning the shortened array from the old index,
        // but the recursion has already removed every remaining triple.
        for (int i = 0; i < deleteArray.Length - 2; i++)
        {
            if (deleteArray[i] == deleteArray[i + 1] && deleteArray[i] == deleteArray[i + 2])
            {
                temp[0] = deleteArray[i];
                temp[1] = deleteArray[i + 1];
                temp[2] = deleteArray[i + 2];
                deleteArray = xueliuLogic.DeleteArr(temp, deleteArray);  // 删除刻子牌

                if (deleteArray == null)
                {
                    return null;
                }
                deleteArray = xueliuLogic.SortCard(deleteArray);
                deleteArray = DeleteAllThree(deleteArray);           // 删除所有刻子牌

                if (deleteArray == null)
                {
                    return null;
                }
            }
        }

        return deleteArray;
    }

    /// <summary>
    /// 删除所有顺子牌
    /// </summary>
    private int[] DeleteAllLine(int[] cards)
    {
        // Removes sequences one at a time. It walks the sorted array counting steps of exactly
        // one, skips equal neighbours without resetting, and resets on any larger gap. On the
        // second step the three values fill temp and are removed, then it recurses on the
        // re-sorted rest. For 2,3,3,4 it removes 2,3,4 and returns 3.
        int[] temp = new int[3];
        int[] deleteArray = cards;
        int count = 0;

        if (deleteArray == null)
        {
            return null;
        }

        for (int i = 0; i < deleteArray.Length - 1; i++)
        {
            if (deleteArray[i] == deleteArray[i + 1] - 1)
            {
                temp[count] = deleteArray[i];
                count++;
                if (count == 2)
                {
                    temp[count] = deleteArray[i + 1];


                    deleteArray = xueliuLogic.DeleteArr(temp, deleteArray);

                    if (deleteArray == null)
                    {
                        return null;
                    }
                    deleteArray = xueliuLogic.SortCard(deleteArray);
                    deleteArray = DeleteAllLine(deleteArray); // 删除所有顺子牌

                    return deleteArray;
                }
            }
            else if (deleteArray[i] == deleteArray[i + 1])
            {
            }
            else
            {
                // A gap breaks the run, so a fresh temp and count start from the next card.
                temp = new int[3];
                count = 0;
            }
        }

        return deleteArray;
    }

    /// <summary>
    /// 查找将牌
    /// </summary>

    private int[] FindJiangCard(int[] CardArray)
    {
        // Collects each distinct non-zero value that appears at least twice, in ascending order,
        // and sets JiangNumber to how many were found. DelIndex starts as zeros, so zero is
        // excluded to keep the membership test from matching the empty slots. Seven slots cover a
        // 14-card hand, which holds at most seven distinct pairs.
        CardArray = xueliuLogic.SortCard(CardArray);

        JiangNumber = 0;
        int[] DelIndex = new int[7];

        for (int i = 0; i < CardArray.Length - 1; i++)
        {
            if (CardArray[i] == CardArray[i + 1] && CardArray[i] != 0 && !xueliuLogic.IsNumberInNumbers(CardArray[i], DelIndex))
            {
                DelIndex[JiangNumber] = (CardArray[i]);

                JiangNumber++;
            }
        }


        return DelIndex;
    }

    /// <summary>
    /// 是否刚抓到有3张一样的牌
    /// </summary>
    private bool IsHaveThree(int[] cardgroup)
    {
        // Expects sorted input, as StartAnalyse provides, since it only compares neighbours.
        for (var i = 0; i < cardgroup.Length - 2; i++)
        {
            //连续检查三张牌
            if (cardgroup[i] == cardgroup[i + 1] && cardgroup[i] == cardgroup[i + 2])
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// 开始分析听牌
    /// </summary>
    /// <param name="Cards">Cards.</param>
    public void StartAnlyseTing(int[] Cards)
    {

        // For each distinct value in the hand, removes one copy and stores the resulting ting
        // values in TingList under that value, recording it in AnalysedList so repeats are
        // skipped. Each value that leads to ting broadcasts ShowTingTarget to the hand and, if
        // present, the dealt card, so the broadcast can fire several times. TingList.Add throws on
        // an existing key, so the two collections must be cleared together, as ClearTing does.
        int[] CardArray = xueliuLogic.SortCard(Cards);
        for (int i = 0; i < CardArray.Length; i++)
        {
            if (!xueliuLogic.IsNumberInList(CardArray[i], AnalysedList))
            {
                AnalysedList.Add(CardArray[i]);
                int[] dataarr = xueliuLogic.DeleteItem(CardArray[i], CardArray);
                TingList.Add(CardArray[i], StartAnalyse(dataarr));
                if (TingList[CardArray[i]].Count > 0)
                {
                    MyHandCardPoint.BroadcastMessage("ShowTingTarget");
                    if (MySendCardPoint.transform.childCount > 0)
                    {
                        MySendCardPoint.BroadcastMessage("ShowTingTarget");
                    }
                }
            }
        }
    }



    //清除听牌提示
    public void ClearTing()
    {
        // Hides the ting list panel if one exists, drops the cached per-discard analyses, and
        // broadcasts HideTingTarget to the hand cards.
        if (TingListPanel.Instance != null)
        {
            TingListPanel.Instance.HideSelf();
        }
        AnalysedList.Clear();
        TingList.Clear();

        MyHandCardPoint.BroadcastMessage("HideTingTarget");
    }

    /// <summary>
    /// 找杠牌的牌值
    /// </summary>
    public int FindGangIndex()
    {
        //先检测手牌里是否有4张牌值一致，
        GameObject MyHandTemp = null;
        // Counts, for each hand card, how many hand cards share its Index, and returns the first
        // value that reaches four, or −1 if none does. Only the hand container is searched, and
        // count restarts whenever j returns to 0. For a hand holding four copies of value v, the
        // inner loop for the first v reaches 4 and returns v.
        if (xueliuManager.Instance != null)
        {
            MyHandTemp = xueliuManager.Instance.CurrentHandCardPoint;
        }
        else if (xueliuMatchManager.Instance != null)
        {
            MyHandTemp = xueliuMatchManager.Instance.CurrentHandCardPoint;
        }
        
        int count = 0;
        for (int i = 0; i < MyHandTemp.transform.childCount; i++)
        {
            int indexone = MyHandTemp.transform.GetChild(i).GetComponent<CardManager>().Index;//第一个牌的值
            for (int j = 0; j < MyHandTemp.transform.childCount; j++)
            {
                int indextwo = MyHandTemp.transform.GetChild(j).GetComponent<CardManager>().Index;//第二个牌的值
                if (j == 0)
                {
                    count = 0;
                }
                if (indexone == indextwo)
                {
                    count++;
                }

                if (count == 4)
                {
                    return indexone;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// 从> 自己的发牌+手牌+碰牌 中筛选出牌值一样的牌
    /// </summary>
    /// <returns>The find gang index.</returns>
    public int RepeatFindGangIndex()
    {
        // Looks for a bu gang value: first the dealt card xueliuManager.Instance.SendCardData,
        // then each hand value in order, returning the first one found in PengList, else −2. It
        // reads xueliuManager directly, so it needs that manager rather than the match manager.
        if (xueliuLogic.IsNumberInList(xueliuManager.Instance.SendCardData, PengList))
        {
            return xueliuManager.Instance.SendCardData;
        }
		else
		{
            for (int i = 0; i < CardIndexArray.Length; i++)
            {
                if (xueliuLogic.IsNumberInList(CardIndexArray[i], PengList))
                {
                    return CardIndexArray[i];
                }
            }
		}

        return - 2;
    }

    //添加出牌提示区域
    private void addPlayerOutCardTip(float x, float y)
    {
        // Shows the marker at a world position supplied by the out-card methods.
        OutCardTip.SetActive(true);
        OutCardTip.transform.position = new Vector3(x, y, 0);
    }

    //删除出牌提示区的位置
    private void ClearTip()
    {
        // Hides the marker and moves it back to the world origin.
        OutCardTip.SetActive(false);
        OutCardTip.transform.position = new Vector3(0, 0, 0);
    }

    #region  --- 听牌提示相关 ---


    private void TingCardEvent(GameObject btn)
    {
        // Each click flips the panel and passes a fresh array copy of TingCardList to
        // TingCardData.Instance.AddCard, whether the panel has just been shown or hidden.
        TingCardPanel.SetActive(!TingCardPanel.activeSelf);
        int[] card = new int[TingCardList.Count];
        for (int i = 0; i < card.Length; i++)
        {
            card[i] = TingCardList[i];
        }
        TingCardData.Instance.AddCard(card);
    }

    //清除游戏数据
    public void ClearData()
    {
        // Resets the table for a new round. It hides the hu areas, empties every card area for all
        // four seats, refills every unseen count to four, and clears the ting, exchange, peng and
        // fangpao state. CardIndexArray, TingList and AnalysedList are not touched here.
        MyHuCardPoint.SetActive(false);
        LeftHuCardPoint.SetActive(false);
        RightHuCardPoint.SetActive(false);
        TopHuCardPoint.SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            ClearHandUserCard(i);
            ClearOperateUserCard(i);
            ClearSendCard(i);
            ClearOutCard(i);
            ClearHuCard(i);
        }
        for (int i = 0; i < xueliuLogic.CardIndex.Length; i++)
        {
            //每种牌的数量置为4
            CardCountList[xueliuLogic.CardIndex[i]]=4;
        }
        OutCardTip.SetActive(false);
        TingCardList.Clear();
        TingCount = 0;
        HuanSanZhangList.Clear();
        PengList.Clear();
        myfangpaoScore = 0;
        Exchange3CardData = new byte[3];
    }
    #endregion

    public void huanCards()
    {
        // Splits the hand into three groups by value: up to 9 goes into tiaozhong, 17 to 25 into
        // wanzhong and 33 or more into tongzhong; values from 10 to 16 and 26 to 32 join no group.
        // Each group keeps the order of CardIndexArray, and the first three cards of the chosen
        // group are cast to bytes and sent.
        List<int> tiaozhong = new List<int>();
        List<int> wanzhong = new List<int>();
        List<int> tongzhong = new List<int>();
        for (int i = 0; i < CardIndexArray.Length; i++)
        {
            if (CardIndexArray[i] <= 9)
            {
                tiaozhong.Add(CardIndexArray[i]);
            }
            else if (CardIndexArray[i] <= 25 && CardIndexArray[i] >= 17)
            {
                wanzhong.Add(CardIndexArray[i]);
            }
            else if (CardIndexArray[i] >= 33)
            {
                tongzhong.Add(CardIndexArray[i]);
            }
        }

        int tiaozhongCount = tiaozhong.Count;
        int wanzhongCount = wanzhong.Count;
        int tongzhongCount = tongzhong.Count;

        // With all three groups above two cards, the smallest group is chosen. Ties go to
        // tiaozhong first, then to tongzhong over wanzhong when those two tie. For counts 5, 4, 4
        // the first test fails (5 > 4), the second fails because 4 < 4 is false, and tongzhong is
        // sent.
        if (tiaozhongCount > 2 && wanzhongCount > 2 && tongzhongCount > 2)
        {
            if (tiaozhongCount <= wanzhongCount && tiaozhongCount <= tongzhongCount)
            {
                for (int i = 0; i < 3; i++)
                {
                    Exchange3CardData[i] = (byte)tiaozhong[i];
                }
                SendUtils.SendXuanSanZhang(Exchange3CardData);
            }
            else if (wanzhongCount <= tiaozhongCount && wanzhongCount < tongzhongCount)
            {
                for (int i = 0; i < 3; i++)
                {
                    Exchange3CardData[i] = (byte)wanzhong[i];
                }
                SendUtils.SendXuanSanZhang(Exchange3CardData);
            }
            else if (tongzhongCount <= tiaozhongCount && tongzhongCount <= wanzhongCount)
            {
                for (int i = 0; i < 3; i++)
                {
                    Exchange3CardData[i] = (byte)tongzhong[i];
                }
                SendUtils.SendXuanSanZhang(Exchange3CardData);
            }
        }
        else if(tiaozhongCount<3&&wanzhongCount>2&&tongzhongCount>2)
        {
            // When exactly one group has fewer than three cards, the smaller of the other two is
            // sent, and a tie goes to the group named first in each test.
            if (wanzhongCount <= tongzhongCount )
            {
                for (int i = 0; i < 3; i++)
                {
                    Exchange3CardData[i] = (byte)wanzhong[i];
                }
                SendUtils.SendXuanSanZhang(Exchange3CardData);
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    Exchange3CardData[i] = (byte)tongzhong[i];
                }
                SendUtils.SendXuanSanZhang(Exchange3CardData);
            }
           
        }
        else if (wanzhongCount < 3 && tiaozhongCount > 2 && tongzhongCount > 2)
        {
            if (tiaozhongCount <= tongzhongCount)
            {
                for (int i = 0; i < 3; i++)
                {
                    Exchange3CardData[i] = (byte)tiaozhong[i];
                }
                SendUtils.SendXuanSanZhang(Exchange3CardData);
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    Exchange3CardData[i] = (byte)tongzhong[i];
                }
                SendUtils.SendXuanSanZhang(Exchange3CardData);
            }
        }
        else if (tongzhongCount < 3 && tiaozhongCount > 2 && wanzhongCount > 2)
        {
            if (tiaozhongCount <= wanzhongCount)
            {
                for (int i = 0; i < 3; i++)
                {
                    Exchange3CardData[i] = (byte)tiaozhong[i];
                }
                SendUtils.SendXuanSanZhang(Exchange3CardData);
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    Exchange3CardData[i] = (byte)wanzhong[i];
                }
                SendUtils.SendXuanSanZhang(Exchange3CardData);
            }
        }
        else if (tiaozhongCount > 3)
        {
            // Reached when at most one group has more than two cards. That group is sent only if
            // it has more than three; otherwise nothing is sent and Exchange3CardData is left
            // unchanged.
            for (int i = 0; i < 3; i++)
            {
                Exchange3CardData[i] = (byte)tiaozhong[i];
            }
            SendUtils.SendXuanSanZhang(Exchange3CardData);
        }
        else if (wanzhongCount > 3)
        {
            for (int i = 0; i < 3; i++)
            {
                Exchange3CardData[i] = (byte)wanzhong[i];
            }
            SendUtils.SendXuanSanZhang(Exchange3CardData);
        }
        else if (tongzhongCount > 3)
        {
            for (int i = 0; i < 3; i++)
            {
                Exchange3CardData[i] = (byte)tongzhong[i];
            }
            SendUtils.SendXuanSanZhang(Exchange3CardData);
        }

    }
}
