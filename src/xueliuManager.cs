/*
 * Runs the client side of a four-seat mahjong table. Start binds the buttons and subscribes
 * handlers to the game and platform dispatchers, and OnDestroy removes the same handlers. Server
 * messages are turned into changes on the hand, wall, discard and meld views that CardGroupManager
 * and PaidunManager keep. A round goes from dealing and choosing three cards, through the
 * dice-driven exchange, to draws, discards, claims and wins, and ends on the end panel;
 * mGameStatus tracks the phase, and reconnect scene messages rebuild the same views in one pass.
 * Seats are fixed relative to the local chair by chairMap, and one shared countdown in startClock
 * drives every timeout.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;


/// <summary>
/// 血战麻将主界面控制管理
/// </summary>
public class xueliuManager : MonoBehaviour
{
    /// <summary>
    /// Singleton slot filled by Awake and read through Instance; other scripts, and this class's
    /// own Instance.X calls, reach the live table through it.
    /// </summary>
    private static xueliuManager _instance;
    /// <summary>
    /// 玩家退出按钮
    /// </summary>
    public GameObject btn_Exit;
    /// <summary>
    /// Trustee button; pressing it runs bTruestEvent, which hands play over to automatic replies.
    /// </summary>
    public GameObject btn_bTruest;
    /// <summary>
    /// 设置按钮
    /// </summary>
    public GameObject btn_Setting;
    /// <summary>
    /// 换桌
    /// </summary>
    public GameObject btn_ExchangeTable;
    /// <summary>
    /// A second table-change button placed on the table itself. Start hides it in private rooms,
    /// HuangSanZhang and the reconnect paths hide it while a round runs, and GameEndEvent shows it
    /// again outside private rooms.
    /// </summary>
    public GameObject btn_ExchangeTableOnTable;
    /// <summary>
    /// 开始游戏
    /// </summary>
    public GameObject btn_Start;
    /// <summary>
    /// 重新确定三张
    /// </summary>
    public GameObject btn_ReChooseSan;
    /// <summary>
    /// 确定按钮
    /// </summary>
    public GameObject btn_Cansel;
    /// <summary>
    /// 断线重连
    /// </summary>
    public GameObject btn_RepeatConnect;
    /// <summary>
    /// 时钟
    /// </summary>
    public GameObject startClock;
    /// <summary>
    /// 时钟管理
    /// </summary>
    public GameObject ClockManage;
    public GameObject btn_Coin;
    public GameObject btn_Chat;
    public GameObject exchangeArrow;
    /// <summary>
    /// The three exchange-tile sprites. CanselEvent and AutoHuanSanZhangCard set them to
    /// "tile_front_fall" once three cards are chosen, and ClearData sets them back to
    /// "tile_front_back" for the next round.
    /// </summary>
    public GameObject[] BottomCards;

    /// <summary>
    /// Root object of the local seat's UI; TableUserStatus hides it when the local user's own
    /// status turns FREE after leaving the table.
    /// </summary>
    public GameObject UIPlayer;
    /// <summary>
    /// Roots for the seats drawn in slots 3, 2 and 1. AddPlayer shows them and RemovePlayer hides
    /// them, depending on whether the matching GamePlayer field is set.
    /// </summary>
    public GameObject xUIPlayer;
    public GameObject sUIPlayer;
    public GameObject dUIPlayer;
    /// <summary>
    /// Chair whose turn it is. It is taken from game start, draws, operate results and reconnect
    /// data; bTruestEvent and the reconnect path compare it with the local chair to decide whether
    /// the local player must discard.
    /// </summary>
    public int w_CurrentUser;
    /// <summary>
    /// Banker chair. setBankerInfo stores it before dealing, so the deal animation can give that
    /// seat 14 cards; game start and reconnect refresh it, and ClearData reads it to hide the right
    /// banker marker.
    /// </summary>
    public ushort w_BankUser;
    /// <summary>
    /// Local player's gender code, copied from CurrentPlayer and refreshed when the local player
    /// readies. The sound helpers use it for slot 0, and OutCardSound treats 0 as the male voice
    /// set and any other value as the female one.
    /// </summary>
    public int Sex;
    /// <summary>
    /// Banker markers for slots 1, 2 and 3 and for the local seat, shown when w_BankUser matches
    /// that seat's chair and hidden again by ClearData.
    /// </summary>
    public GameObject sPlayerBanker;
    public GameObject dPlayerBanker;
    public GameObject xPlayerBanker;
    public GameObject CurrentPlayerBanker;
    public GameObject HeadImage;
    /// <summary>
    /// Local player's room record, used by CoinEvent for face and member data; it is refreshed in
    /// Start, on the local ready status and on reconnect.
    /// </summary>
    public GamePlayer player;
    /// <summary>
    /// Room record for the chair in sPlayer. It is null while that seat is empty, and setGamePlayer
    /// shows or hides slot 1 from it.
    /// </summary>
    public GamePlayer sGamePlayer;
    /// <summary>
    /// Chair drawn in slot 1, always (local chair + 1) mod 4 by chairMap; for local chair 3 it is
    /// 0.
    /// </summary>
    public int sPlayer;
    public int sSex;
    public GamePlayer xGamePlayer;
    /// <summary>
    /// Chair drawn in slot 3, always (local chair + 3) mod 4; its widgets are RightVIP, the
    /// right-hand hand and discard anchors, and ChatP3.
    /// </summary>
    public int xPlayer;
    public int xSex;
    public GamePlayer dGamePlayer;
    /// <summary>
    /// Chair drawn in slot 2, always (local chair + 2) mod 4; its widgets are TopVIP, the top hand
    /// and discard anchors, and ChatP2.
    /// </summary>
    public int dPlayer;
    public int dSex;
    /// <summary>
    /// Card the local player last drew. HuCardOut discards it after a win, and the gang branch of
    /// SendCards appends it to the hand and to the copy used for ting analysis.
    /// </summary>
    public byte SendCardData;
    /// <summary>
    /// Holds the action card byte from the server, not a bit mask: every SendOpreate call passes it
    /// as the card of the reply.
    /// </summary>
    public byte m_ActionMask;
    /// <summary>
    /// Holds the server's action bits. The code tests it against WIK_CHI_HU, WIK_PENG and bit 32 to
    /// choose prompts, automatic replies and the timeout behaviour.
    /// </summary>
    public byte m_ActionCode;
    /// <summary>
    /// Shows the base cell score taken from game start or from the reconnect payload.
    /// </summary>
    public UILabel ScoreLabel;

    public bool isBanker;
    /// <summary>
    /// True while automatic play is on. Update recomputes it every frame from whether an
    /// "Android(Clone)" object exists, so it follows the marker that bTruestEvent adds and
    /// GameEndEvent destroys.
    /// </summary>
    public bool isTrustee;
    /// <summary>
    /// Set once the local player has won in this round. Play goes on after that, and from then on
    /// each draw is handled automatically: hu is claimed if offered, otherwise the drawn card is
    /// discarded. ClearData resets it.
    /// </summary>
    public bool isHu;
    /// <summary>
    /// Per-chair scores copied from the end message and passed to the end panel together with the
    /// tax.
    /// </summary>
    private long[] GameEndScore = new long[4];
    /// <summary>
    /// 游戏状态
    /// </summary>
    public int mGameStatus;
    /// <summary>
    /// Set when the ready countdown runs out. After that, both the own stand-up status and the exit
    /// confirmation leave the room with Reback instead of waiting for further messages.
    /// </summary>
    bool IsTimeOut;

    /// <summary>
    /// Set when this client starts a table change, so the own stand-up status that follows is
    /// consumed once in TableUserStatus instead of being taken as a server-side exit.
    /// </summary>
    public bool IsChangeTable;
    public bool isRepeatConnect;

    /// <summary>
    /// Hand anchors for each slot. The local one gives the width and position of the win mask, and
    /// the other three lose their first child when a robbed gang card is taken from that seat.
    /// </summary>
    public GameObject CurrentHandCardPoint;
    public GameObject LeftHandCardPoint;
    public GameObject RightHandCardPoint;
    public GameObject TopHandCardPoint;
    public GameObject BottomCardPoint;
    /// <summary>
    /// Bubble anchors for slots 0–3, used for chat, ready tips, hu text and money numbers;
    /// CleraChatTip empties one anchor at a time.
    /// </summary>
    public GameObject ChatP0;
    public GameObject ChatP1;
    public GameObject ChatP2;
    public GameObject ChatP3;

    /// <summary>
    /// Show the three cards the local player gave up, by sprite name from
    /// xueliuLogic.AllNewSpriteName; ClearData hides them.
    /// </summary>
    public GameObject bottom_card0;
    public GameObject bottom_card1;
    public GameObject bottom_card2;
        

    /// <summary>
    /// Container for the exchange animation; it is switched on when any seat's three cards are
    /// handed over and on the exchange-phase reconnect.
    /// </summary>
    public GameObject HuanSanZhang;




    /// <summary>
    /// Tick counter for HandCardAnimaition; it runs 1 to 4 and goes back to 0 on the last tick.
    /// </summary>
    int HandCardAnimaton = 0;
    /// <summary>
    /// Tick counter for UserHandCardAnimation, with the same 1 to 4 cycle.
    /// </summary>
    int userHandCardAnimation = 0;
    /// <summary>
    /// Local player's room record from Start; SetCurrentUserInfo and GameEndEvent show its score on
    /// the Player0 coin label.
    /// </summary>
    public GamePlayer CurrentPlayer;
    /// <summary>
    /// Member badges: CurrentVIP for the local seat, and LeftVIP, TopVIP and RightVIP for slots 1,
    /// 2 and 3, as AddPlayer sets them.
    /// </summary>
    public UILabel CurrentVIP;
    public UILabel LeftVIP;
    public UILabel TopVIP;
    public UILabel RightVIP;
    private ChatTip OperateTip;
    
    /// <summary>
    /// Kinds of seat bubble that AddChatTip can make; only ReadyTip produces an object.
    /// </summary>
    enum ChatTip
    {
        ReadyTip = 0,
        PengTip = 1,
        GangTip = 2,
    }
    /// <summary>
    /// Returns the instance Awake stored, or null before any Awake has run.
    /// </summary>
    public static xueliuManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// 玩家玩法 不处理
    /// </summary>
    private GameData gameData;

    /// <summary>
    /// Maps a local chair (row) to the chairs drawn in slots 3, 2 and 1 (columns 0, 1, 2). Each row
    /// reads local+3, local+2, local+1 mod 4: for local chair 1 the row {0,3,2} puts chair 0 in
    /// slot 3, chair 3 in slot 2 and chair 2 in slot 1. The row index must be 0–3.
    /// </summary>
    public static int[,] chairMap = new int[,] { { 3,2,1}, { 0, 3, 2 }, { 1, 0, 3 }, { 2, 1, 0} };
    /// <summary>
    /// Keeps the first instance only: a later Awake leaves _instance pointing at the earlier table.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
            _instance = this;
    }
    /// <summary>
    /// Binds each assigned button, subscribes the handlers, then resolves seats. The seat chairs
    /// must be computed before CheckTablePlayer, which matches room players against them, and
    /// CurrentPlayer must be set before SetCurrentUserInfo reads its score.
    /// </summary>
    void Start()
    {
        if (btn_RepeatConnect != null)
        {
            UIEventListener.Get(btn_RepeatConnect).onClick = RepeatConnectEvent;
        }
        if (btn_Exit != null)
        {
            UIEventListener.Get(btn_Exit).onClick = ExitEvent;
        }
        if (btn_Setting != null)
        {
            UIEventListener.Get(btn_Setting).onClick = SettingEvent;
        }
        if (btn_ExchangeTable != null)
        {
            UIEventListener.Get(btn_ExchangeTable).onClick = ExchangeTableEvent;
        }
        if (btn_ExchangeTableOnTable != null)
        {
            // In a private room the on-table change button is hidden but still bound;
            // ExchangeTableEvent also refuses the change there.
            if (Global.isTailor)
            {
                btn_ExchangeTableOnTable.SetActive(false);
            }
            UIEventListener.Get(btn_ExchangeTableOnTable).onClick = ExchangeTableEvent;
        }
        if (btn_bTruest != null)
        {
            UIEventListener.Get(btn_bTruest).onClick = bTruestEvent;
        }
        if (btn_Start != null)
        {
            // In private rooms the start button moves 220 units left, keeping its y and setting z
            // to 0.
            if (Global.isTailor)
            {
                btn_Start.transform.localPosition = new Vector3(btn_Start.transform.localPosition.x - 220, btn_Start.transform.localPosition.y, 0);
            }
            UIEventListener.Get(btn_Start).onClick = StartEvent;
        }
        if (btn_ReChooseSan != null)
        {
            UIEventListener.Get(btn_ReChooseSan).onClick = ReChooseEvent;
        }
        if (btn_Cansel != null)
        {
            UIEventListener.Get(btn_Cansel).onClick = CanselEvent;
        }
        if (btn_Coin != null)
        {
            UIEventListener.Get(btn_Coin).onClick = CoinEvent;
        }
        if (btn_Chat != null)
        {
            UIEventListener.Get(btn_Chat).onClick = ChatEvent;
        }
        // Each subscription here has a matching removal in OnDestroy; a handler added here without
        // one would stay in the dispatcher's list after the table is destroyed.
        EventXueliuDisaptcher.addPaiDunEvent(QueDingPaiDun);
        EventXueliuDisaptcher.addBankerInfoHandlerEvent(setBankerInfo);
        EventXueliuDisaptcher.addHuanSanEvent(HuangSanZhang);
        EventXueliuDisaptcher.addStartGameEvent(EventStartGame);
        EventXueliuDisaptcher.addQueDingHuanJiaEvent(EventQueDingHuangjia);
        EventXueliuDisaptcher.addCardExchangeEvent(EventExchangeCard);
        EventXueliuDisaptcher.addCardExchangeResultEvent(EventExchangeCardResult);
        EventXueliuDisaptcher.AddOutDataEvent(PlayerOutCards);
        EventXueliuDisaptcher.AddSendDataEvent(SendCards);
        EventXueliuDisaptcher.AddOperateNotifyEvent(OperateNotify);
        EventXueliuDisaptcher.AddOperateResultEvent(OpreateResult);
        EventXueliuDisaptcher.AddOperateUserHUEvent(UserHuCard);
        EventXueliuDisaptcher.AddGameEndHandlerEvent(GameEndEvent);
        EventXueliuDisaptcher.addTableUser_EventHandler(TableUserStatus);
        EventXueliuDisaptcher.addUserTrustee(UserTrustee);
        EventDispatcher.addSceneEventHandler(GameScene);
        EventDispatcher.addCMD_GF_Option_EventHandler(EventOnGFOption);
        EventDispatcher.addGameUserChatEventHandler(EventUserChat);
        EventGameDispatcher.addGameChangeTableEventHandler(EventOnGameChangeTable);
        EventDispatcher.addGameBankRuptcyEventHandler(EventOnBankRuptcy);
        EventDispatcher.addUserScoreEventHandler(EventOnUserScore);
        EventDispatcher.addDownloadFinishEventHandler(EventDownLoadFinish);

        EventDispatcher.addSendGiftNotifyEventHandler(getGiftCallBackEvent);
        EventDispatcher.addBuglePropertyEventHandler(BuglePropertyCallBack);

        // The scene always opens in the free phase; the server's option and scene messages can
        // move it to another phase afterwards.
        mGameStatus = GameConstants.GAME_SCENE_FREE;

        // Runs only when GAME_SCENE_FREE equals 0, since that is the value just assigned.
        if (mGameStatus == 0)
        {
            SendUtils.SendSitSuccess();
            // Seated at the (new) table: a table change in flight is over.
            Global.changeTableEanble = true;
            Global.isChangeTable = false;
        }
        // meChairID must be 0–3 here; the chairMap lookups throw otherwise, and every later seat
        // comparison depends on these three values.
        xPlayer = chairMap[DataManager.Instance.GameData.meChairID, 0];
        dPlayer = chairMap[DataManager.Instance.GameData.meChairID, 1];
        sPlayer = chairMap[DataManager.Instance.GameData.meChairID, 2];
        CurrentPlayer = DataManager.Instance.RoomData.GetPlayer(DataManager.Instance.UserData.userID);

        CheckTablePlayer();
        // Starts the local 20-second ready countdown; if it runs out, ReadyOutTime stands the
        // player up.
        SetPlayerTimer(0, 20, ReadyOutTime);
        SetCurrentUserInfo();
        player = DataManager.Instance.RoomData.GetPlayer(DataManager.Instance.UserData.userID);

        // The loading overlay is hidden only after the seats, the clock and the own score are set
        // up.
        UIManage.Instance.HideLoading();
    }
    /// <summary>
    /// Polled every frame: trustee mode follows the marker object, and a lost connection opens a
    /// single disconnect box.
    /// </summary>
    void Update()
    {
        if (GameObject.Find("Android(Clone)") == null)
        {
            isTrustee = false;
        }
        else
        {
            isTrustee = true;
        }
        if (SocketManage.Instance != null && !SocketManage.Instance.GetConnected())
        {
            // The MessageBox clone check keeps the box from opening again on every frame while the
            // connection stays down; both of its buttons lead to ExitGame.
            if (GameObject.Find("MessageBox(Clone)") == null)
            {
                Debug.Log("掉线测试");
                UIManage.Instance.ShowMessageBox(string.Empty, "断开连接！", ExitGame, ExitGame);
                isTrustee = true;
                // A drawn card still in the local draw slot is discarded at once through
                // AutoDaPai.
                if (CardGroupManager.Instance.MySendCardPoint.transform.childCount != 0)
                {
                    AutoDaPai();
                }
            }
        }
    }
    /// <summary>
    /// Removes the handlers Start added, so the dispatchers stop calling into this table after the
    /// scene unloads.
    /// </summary>
    void OnDestroy()
    {

        EventXueliuDisaptcher.RemovePaiDunEvent(QueDingPaiDun);
        EventXueliuDisaptcher.RemoveBankerInfoHandlerEvent(setBankerInfo);
        EventXueliuDisaptcher.RemoveHuanSanEvent(HuangSanZhang);
        EventXueliuDisaptcher.RemoveStartGame(EventStartGame);
        EventXueliuDisaptcher.RemoveQueDingHuanJiaEvent(EventQueDingHuangjia);
        EventXueliuDisaptcher.RemoveCardExchangeEvent(EventExchangeCard);
        EventXueliuDisaptcher.RemoveCardExchangeEvent(EventExchangeCardResult);
        EventXueliuDisaptcher.RemoveOutDataEvent(PlayerOutCards);
        EventXueliuDisaptcher.RemoveSendDataEvent(SendCards);
        EventXueliuDisaptcher.RemoveOperateNotifyEvent(OperateNotify);
        EventXueliuDisaptcher.RemoveOperateResultEvent(OpreateResult);
        EventXueliuDisaptcher.RemoveOperateUserHUEvent(UserHuCard);
        EventXueliuDisaptcher.RemoveGameEndHandlerEvent(GameEndEvent);
        EventXueliuDisaptcher.RemoveTableUser_EventHandler(TableUserStatus);
        EventXueliuDisaptcher.RemoveUserTrustee(UserTrustee);

        EventDispatcher.removeSceneEventHandler(GameScene);
        EventDispatcher.removeCMD_GF_Option_EventHandler(EventOnGFOption);
        EventDispatcher.removeGameUserChatEventHandler(EventUserChat);
        EventGameDispatcher.removeGameChangeTableEventHandler(EventOnGameChangeTable);
        EventDispatcher.removeGameBankRuptcyEventHandler(EventOnBankRuptcy);
        EventDispatcher.removeUserScoreEventHandler(EventOnUserScore);
        EventDispatcher.removeDownloadFinishEventHandler(EventDownLoadFinish);
        EventDispatcher.removeSendGiftNotifyEventHandler(getGiftCallBackEvent);
        EventDispatcher.removeBuglePropertyEventHandler(BuglePropertyCallBack);
    }
    void OnGUI()
    {


    }
    /// <summary>
    /// Spawns the peng/gang effect in a seat's bubble anchor. Slots 0–2 pick ChatP0–ChatP2; any
    /// other value, negatives included, uses ChatP3. type is passed unchanged to
    /// PengGangAnima.Setinfo.
    /// </summary>
    public void PlayPengGangAnima(int type, int player)
    {
        GameObject parent;

        if (player == 0)
        {
            parent = ChatP0;
        }
        else if (player == 1)
        {
            parent = ChatP1;
        }
        else if (player == 2)
        {
            parent = ChatP2;
        }
        else
        {
            parent = ChatP3;
        }
        // The prefab is loaded from Resources on every call and a new instance is added each time;
        // nothing here removes earlier instances.
        GameObject obj = Resources.Load("Prefabs/XueLiu/Animation/PGAnima") as GameObject;
        obj = NGUITools.AddChild(parent, obj);
        obj.GetComponent<PengGangAnima>().Setinfo(type);
    }
    /// <summary>
    /// Spawns a score number under the given anchor; HuKing and fangChong are passed straight to
    /// XueLIuMoneyNumberAnim, and UserHuCard always passes empty strings.
    /// </summary>
    public void PlayMoneyNumberAnim(GameObject parent, int Score, string HuKing, string fangChong)
    {
            GameObject obj = Resources.Load("Prefabs/XueLiu/Animation/MyMoneyNumberAnim") as GameObject;
           obj = NGUITools.AddChild(parent, obj);
           obj.GetComponent<XueLIuMoneyNumberAnim>().PlayAnimation(Score, HuKing, fangChong);
    }
    /// <summary>
    /// Only the four listed kind codes have an effect prefab; any other value, including a
    /// combination of them, shows nothing. Each call adds a new instance under UI Root.
    /// </summary>
    public void PlayHuAnim(int type)
    {
        if (type == 256)
        {
            GameObject obj = Resources.Load("Prefabs/XueLiu/Animation/pinghuAnim") as GameObject;
            obj = NGUITools.AddChild(GameObject.Find("UI Root"), obj);
        }
        else if (type == 768)
        {
            GameObject obj = Resources.Load("Prefabs/XueLiu/Animation/PenghuAnim") as GameObject;
            obj = NGUITools.AddChild(GameObject.Find("UI Root"), obj);
        }
        else if (type == 1536)
        {
            GameObject obj = Resources.Load("Prefabs/XueLiu/Animation/QingYiSehuAnim") as GameObject;
            obj = NGUITools.AddChild(GameObject.Find("UI Root"), obj);
        }
        else if (type == 2304)
        {
            GameObject obj = Resources.Load("Prefabs/XueLiu/Animation/qingpenghuAnim") as GameObject;
            obj = NGUITools.AddChild(GameObject.Find("UI Root"), obj);

        }
    }
    /// <summary>
    /// Keeps at most one HuaZhuAnim on screen: it is created when the hand plus melds test positive
    /// and none exists, and destroyed when the test turns negative.
    /// </summary>
    public void PlayHuaZhuAnim()
    {
        if (xueliuLogic.IsHuaZhu(CardGroupManager.Instance.CardIndexArray, CardGroupManager.Instance.GetOperateCards()))
        {
            if (GameObject.Find("HuaZhuAnim(Clone)") == null)
            {
                GameObject obj = (GameObject)Resources.Load("Prefabs/XueLiu/Animation/HuaZhuAnim");
                obj = NGUITools.AddChild(GameObject.Find("UI Root"), obj);
            }
        }
        else
        {
            if (GameObject.Find("HuaZhuAnim(Clone)") != null)
                NGUITools.Destroy(GameObject.Find("HuaZhuAnim(Clone)"));
        }
    }
    /// <summary>
    /// Turns on trustee mode locally and on the server and adds the Android marker that Update
    /// watches. An open prompt is answered (hu if offered, otherwise a pass with the action card),
    /// and on the local turn with a drawn card waiting and no hu offered, the last hand card is
    /// discarded.
    /// </summary>
    void bTruestEvent(GameObject btn)
    {
        SendUtils.SendTrustee(true);
        isTrustee = true;
        GameObject obj = Resources.Load("Prefabs/XueLiu/Common/Android") as GameObject;
        obj = NGUITools.AddChild(GameObject.Find("UI Root"), obj);
        if (Operate.Instance != null)
        {
            // Either reply closes the prompt, so the player is not left with an open choice once
            // trustee is on.
            if ((m_ActionCode & GameConstants.WIK_CHI_HU) != 0)
            {
                SendUtils.SendOpreate(GameConstants.WIK_CHI_HU,m_ActionMask);
            }
            else
            {
                SendUtils.SendOpreate(GameConstants.WIK_NULL, Instance.m_ActionMask);
            }
            Operate.Instance.HideSelf();
        }
        // When hu is offered the prompt reply above already claims it, so no discard follows.
        if (w_CurrentUser == DataManager.Instance.GameData.meChairID)
        {
            if (CardGroupManager.Instance.MySendCardPoint.transform.childCount != 0 && (m_ActionCode & GameConstants.WIK_CHI_HU) == 0)
            {
                UserTrusteeOutCard();
            }
        }
    }
    /// <summary>
    /// Both branches ask for confirmation and call LeftGame; outside the free phase the text warns
    /// that leaving mid-game is penalized.
    /// </summary>
    void ExitEvent(GameObject btn)
    {
        if (mGameStatus != GameConstants.GAME_SCENE_FREE)
        {
            UIManage.Instance.ShowMessageBox("警告！", "您正在游戏中，退出会受到惩罚，确定要退出吗", LeftGame, null);
        }
        else
        {
            UIManage.Instance.ShowMessageBox("警告！", "确定要退出房间吗", LeftGame, null);
        }
            
    }

    void EventAffirmExit(GameObject go)
    {
        SocketManage.Instance.SendCmd(202, 103, true);
        base.Invoke("ExitGame",3);
    }

    void SettingEvent(GameObject btn)
    {
        Debug.Log("------------------设置----------------------");
    }
    /// <summary>
    /// A server-requested table change goes through the same checks as the button, with no sender
    /// object.
    /// </summary>
    public void EventOnGameChangeTable()
    {
        ExchangeTableEvent(null);
    }
    /// <summary>
    /// Allowed only outside private rooms and in the free phase. Global.changeTableEanble blocks a
    /// second request until Start on the next table sets it back, and Global.changeTableCount caps
    /// changes at five: the sixth press after five changes only shows the alert, until GameEndEvent
    /// resets the count to 0.
    /// </summary>
    void ExchangeTableEvent(GameObject btn)
    {
        if (Global.isTailor)
        {
            UIManage.Instance.ShowAlert("提示", "私人场无法换桌", true, "确定", null);
            return;
        }
       
        if (mGameStatus == GameConstants.GAME_SCENE_FREE)
        {

            // While a change is already in flight the press is ignored without a message.
            if (Global.changeTableEanble)
            {
                if (Global.changeTableCount < 5)
                {

                    Global.changeTableCount++;
                    Global.isChangeTable = true;
                    IsChangeTable = true;
                    Global.changeTableEanble = false;
                    StartCoroutine(ChangeTable());
                }
                else
                {
                    UIManage.Instance.ShowAlert("提示", "已连续换桌5次，请完成一盘后再换桌", true, "确定", null);
                }
            }

        }
        else
        {
            UIManage.Instance.ShowAlert("提示", "游戏中无法换桌", true, "确定", null);
            
        }
    }
    /// <summary>
    /// Leaves the table, waits one second between the leave and the sit request, then loads the
    /// Loading scene with Main as loadSceneName. IsChangeTable makes TableUserStatus ignore the own
    /// stand-up status this produces.
    /// </summary>
    public IEnumerator ChangeTable()
    {
        SendUtils.SendLeftTable();
        yield return new WaitForSeconds(1f);
        SendUtilsPlatform.SendSitRequest();
        Global.loadSceneName = "Main";
        Application.LoadLevel("Loading");
    }
    void RepeatConnectEvent(GameObject btn)
    {

    }

    /// <summary>
    /// Sends ready and clears the last round's hand views, markers and clocks; TableUserStatus
    /// shows the ready tip when the server reports the ready status.
    /// </summary>
    void StartEvent(GameObject btn)
    {
        SendUtils.SendUserReady();
        CardGroupManager.Instance.ClearData();
        Instance.ClearData();
    }
    /// <summary>
    /// Undoes a three-card selection: removes the overlay, hides both buttons, empties
    /// HuanSanZhangList and redraws the full hand from CardIndexArray, which still holds every
    /// card.
    /// </summary>
    void ReChooseEvent(GameObject btn)
    {
        SendCardSound();
        if (GameObject.Find("Exchange3Mask(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("Exchange3Mask(Clone)"));
        }
        btn_ReChooseSan.SetActive(false);
        btn_Cansel.SetActive(false);
        CardGroupManager.Instance.HuanSanZhangList.Clear();
        CardGroupManager.Instance.UpsetHandCards(CardGroupManager.Instance.CardIndexArray);
    }
    /// <summary>
    /// Confirms the three-card choice. HuanSanZhangList must hold at least three entries, because
    /// the loop below reads indices 0–2 directly. The chosen cards are shown face up on the bottom
    /// tiles and removed from CardIndexArray before the hand is redrawn.
    /// </summary>
    void CanselEvent(GameObject btn)
    {
        StopTimer(0);
      int[] newHuanSanList = new int[3];
        btn_ReChooseSan.SetActive(false);
        btn_Cansel.SetActive(false);
        byte[] value = new byte[3];

        // More than three selected entries throw on the three-byte buffer; fewer leave the
        // trailing bytes at 0.
        for (int i = 0; i < CardGroupManager.Instance.HuanSanZhangList.Count; i++)
        {
            value[i] = (byte)CardGroupManager.Instance.HuanSanZhangList[i];

        }
  
         SendUtils.SendXuanSanZhang(value);
      // Copies the first three selections before the list is used to trim the hand, so the sprites
      // and the deletion work on the same values.
      for (int i = 0; i < 3; i++)
        { 
            newHuanSanList[i] = CardGroupManager.Instance.HuanSanZhangList[i];
            BottomCards[i].GetComponent<UISprite>().spriteName = "tile_front_fall";
        }
        bottom_card0.SetActive(true);
        // AllNewSpriteName is indexed by card value: a chosen value 5 shows sprite
        // AllNewSpriteName[5].
        bottom_card0.GetComponent<UISprite>().spriteName = xueliuLogic.AllNewSpriteName[newHuanSanList[0]];
        bottom_card1.SetActive(true);
        bottom_card1.GetComponent<UISprite>().spriteName = xueliuLogic.AllNewSpriteName[newHuanSanList[1]];
        bottom_card2.SetActive(true);
        bottom_card2.GetComponent<UISprite>().spriteName = xueliuLogic.AllNewSpriteName[newHuanSanList[2]];
       // DeleteArr returns the hand without the three chosen values, and the result replaces
       // CardIndexArray before UpsetHandCards redraws it.
       CardGroupManager.Instance.CardIndexArray = xueliuLogic.DeleteArr(newHuanSanList, CardGroupManager.Instance.CardIndexArray);
        CardGroupManager.Instance.UpsetHandCards(CardGroupManager.Instance.CardIndexArray);
    }
    /// <summary>
    /// Toggles the own head panel. Built-in faces are named "WT0" or "MT0" plus the face ID, so a
    /// female face 3 loads "Sprites/Texture/WT03"; face IDs above 6 are downloaded and applied
    /// later through EventDownLoadFinish and WaitLoad.
    /// </summary>
    void CoinEvent(GameObject btn)
    {
        if (!HeadImage.activeSelf)
        {
            HeadImage.SetActive(true);
            string texturename = Sex == GameConstants.GENDER_FEMALE ? "WT0" : "MT0";
            int number = player.wFaceID > 6 ? 1 : player.wFaceID;
            texturename += number.ToString();
            Debug.Log("-----------------------------------" + player.wFaceID);
            if (player.wFaceID <= 6)
            {
                Debug.Log("12");
                GameObject.Find("Player0/HeadImage").GetComponent<UITexture>().mainTexture = Resources.Load("Sprites/Texture/" + texturename) as Texture;
            }
            else
            {
                Debug.Log("13");
                DownLoadManager.Instance.StartDownLoadFace(player.dwUserID, player.wFaceID);
            }
            // The badge shows for members or when Global.isVIP is set; this method never hides it
            // again.
            if (player.cbMemberOrder != 0 || Global.isVIP)
            {
                CurrentVIP.gameObject.SetActive(true);
            }
        }
        else
        {
            HeadImage.SetActive(false);
        }
    }
    void ChatEvent(GameObject btn)
    {
        UIManage.Instance.ShowChatPanel();
    }
    /// <summary>
    /// 设置当前玩家信息
    /// </summary>
    public void SetCurrentUserInfo()
    {
        // Requires CurrentPlayer to be set; shows its score on the own coin label and takes its
        // gender for the voice choice in the sound helpers.
        GameObject.Find("Player0/Coin/Coin").GetComponent<UILabel>().text = CurrentPlayer.lScore.ToString();
        Sex = CurrentPlayer.cbGender;
    }
    /// <summary>
    /// 准备倒计时
    /// </summary>
    public void ReadyOutTime()
    {
        // The ready countdown ran out: the flag is set before the stand-up request, so the own
        // stand-up status that comes back is handled by Reback in TableUserStatus.
        IsTimeOut = true;
        SendUtils.SendLeftTable();

    }


    /// <summary>
    /// 设置玩家时钟
    /// </summary>
    /// <param name="player"></param>
    /// <param name="time"></param>
    /// <param name="func"></param>

    public void SetPlayerTimer(int player, int time, Timer.TimerEndEventHandler func = null)
    {
        // In the free phase another seat only gets its ClockManager indicator. Slot 0 in any
        // phase, and every slot once a round is under way, also gets the shared countdown with its
        // callback; for example SendCards runs a 20-second countdown for slot 1 with TimeStart.
        if (player != 0 && mGameStatus == GameConstants.GAME_SCENE_FREE)
        {
            ClockManage.GetComponent<ClockManager>().StartTimer(player);
        }
        else
        {
            if (startClock != null)
            {
                // Cancels the running countdown first, so only the newest callback can fire;
                // startClock is a single clock shared by all seats.
                StopTimer(player);
                ClockManage.GetComponent<ClockManager>().StartTimer(player);
                // The 5 and "TipSound" arguments are passed to Timer.TimerRun unchanged.
                startClock.GetComponent<Timer>().TimerRun(time, func, 5, "TipSound", true);
            }

        }
    }

    /// <summary>
    /// 停止玩家时钟
    /// </summary>
    /// <param name="player"></param>
    public void StopTimer(int player)
    {
        // Mirrors SetPlayerTimer. In the free phase another seat only loses its indicator;
        // otherwise the shared countdown's pending Invoke calls are cancelled and the clock is
        // hidden, whichever seat is named.
        if (player != 0 && mGameStatus == GameConstants.GAME_SCENE_FREE)
        {
            ClockManage.GetComponent<ClockManager>().StopTimer(player);
        }
        else
        {
            if (startClock != null)
            {
                ClockManage.GetComponent<ClockManager>().StopTimer(player);
                startClock.GetComponent<Timer>().CancelInvoke();
                startClock.SetActive(false);
            }

        }
    }

    /// <summary>
    /// 玩家警示
    /// </summary>
    private void TimeStart()
    {
        // Callback for another seat's turn clock: it plays the warning sound and hides the clock;
        // nothing is sent for that seat.
        PlayWarnSound();
        NGUITools.SetActive(startClock, false);
    }


    /// <summary>
    /// 设置游戏状态
    /// </summary>
    /// <param name="Status"></param>
    private void SetGameStatus(int Status)
    {
        mGameStatus = Status;
    }
    /// <summary>
    /// 自动换三张四包牌
    /// </summary>
    private void AutoHuanSanZhangCard()
    {
        // Runs when the 15-second exchange clock ends. The three cards shown are read from
        // Exchange3CardData after CardGroupManager.huanCards runs; the hand itself is trimmed
        // later in EventQueDingHuangjia.
        StopTimer(0);
        btn_Cansel.SetActive(false);
        btn_ReChooseSan.SetActive(false);
        CardGroupManager.Instance.huanCards();
        BottomCards[0].GetComponent<UISprite>().spriteName = "tile_front_fall";
        BottomCards[1].GetComponent<UISprite>().spriteName = "tile_front_fall";
        BottomCards[2].GetComponent<UISprite>().spriteName = "tile_front_fall";
        bottom_card0.SetActive(true);
        // Same face-up display as CanselEvent, but taken from Exchange3CardData instead of
        // HuanSanZhangList.
        bottom_card0.GetComponent<UISprite>().spriteName = xueliuLogic.AllNewSpriteName[CardGroupManager.Instance.Exchange3CardData[0]];
        bottom_card1.SetActive(true);
        bottom_card1.GetComponent<UISprite>().spriteName = xueliuLogic.AllNewSpriteName[CardGroupManager.Instance.Exchange3CardData[1]];
        bottom_card2.SetActive(true);
        bottom_card2.GetComponent<UISprite>().spriteName = xueliuLogic.AllNewSpriteName[CardGroupManager.Instance.Exchange3CardData[2]];
        // The overlay stays until game start, the next own draw, ReChooseEvent or ClearData
        // destroys it by its clone name.
        GameObject obj = (GameObject)Resources.Load("Prefabs/XueLiu/Common/Exchange3Mask");
        obj = NGUITools.AddChild(GameObject.Find("UI Root"), obj);
        obj.transform.localPosition = new Vector3(0, 0, 0);
    }
    /// <summary>
    /// 玩家自动打牌
    /// </summary>
    public void AutoDaPai()
    {
        // Used as the timeout of discard clocks and on disconnect. The shared clock is stopped and
        // any prompt closed before the discard is sent.
        StopTimer(0);
        startClock.SetActive(false); 
        if (Operate.Instance != null)
        {
            Operate.Instance.HideSelf();
        }
        // Discards the last entry of CardIndexArray: for a hand [3,5,9,21] it sends 21. An empty
        // hand throws here.
        byte data = (byte)CardGroupManager.Instance.CardIndexArray[CardGroupManager.Instance.CardIndexArray.Length - 1];
        SendOutCard(data);
    }
    /// <summary>
    /// 玩家操作超时
    /// </summary>
    private void OperateNotifyTime()
    {
        // Timeout for an open prompt. Hu is claimed if offered; otherwise a pass is sent, and if
        // bit 32 was offered and a drawn card still waits, a fresh discard clock starts: 3 seconds
        // after a win, otherwise 20, ending in AutoDaPai.
        StopTimer(0);
        if (Operate.Instance != null)
        {
            Operate.Instance.HideSelf();
        }
        if ((m_ActionCode & GameConstants.WIK_CHI_HU) != 0)
        {
            SendUtils.SendOpreate(GameConstants.WIK_CHI_HU,m_ActionMask);
        }
        else
        {
            SendUtils.SendOpreate(GameConstants.WIK_NULL,m_ActionMask);
            if ((m_ActionCode & 32) != 0)
            {
                if (CardGroupManager.Instance.MySendCardPoint.transform.childCount != 0)
                {
                    if (isHu)
                    {
                        SetPlayerTimer(0, 3, AutoDaPai);
                    }
                    else
                    {
                        SetPlayerTimer(0, 20, AutoDaPai);
                    }

                }
            }
        }
    }
    /// <summary>
    /// 移除玩家
    /// </summary>
    /// <param name="IndexPlayer"></param>
    private void RemovePlayer(int IndexPlayer)
    {   
        // Slot 3, 2 or 1 is hidden and its bubbles cleared; slot 0 and any other value are
        // ignored.
        if (IndexPlayer == 3)
        {
            xUIPlayer.SetActive(false);
            CleraChatTip(3);
        }
        else if (IndexPlayer == 2)
        {
            CleraChatTip(2);
            dUIPlayer.SetActive(false);
        }
        else if (IndexPlayer == 1)
        {
            CleraChatTip(1);
            sUIPlayer.SetActive(false);
        }
    }
    /// <summary>
    /// 添加界面上玩家
    /// </summary>
    /// <param name="IndexPlayer"></param> 

    private void AddPlayer(int IndexPlayer)
    {

        // Fills a slot from its GamePlayer, which must be non-null; setGamePlayer calls this only
        // in that case. A ready player gets the ready tip; otherwise the seat's clock is started
        // with 0 seconds, which in the free phase only lights its indicator.
        if (IndexPlayer == 3)
        {

            xUIPlayer.SetActive(true);
            if (xGamePlayer.cbUserStatus == GameConstants.US_READY)
            {
                AddChatTip(3, ChatTip.ReadyTip);
            }
            else
            {
                SetPlayerTimer(IndexPlayer, 0);
            }
            xSex = xGamePlayer.cbGender;
            string texturename = xSex == GameConstants.GENDER_FEMALE ? "WT0" : "MT0";
            // Same face naming as CoinEvent: a male face 2 loads "MT02", and faces above 6 are
            // downloaded instead.
            int number = xGamePlayer.wFaceID > 6 ? 1 : xGamePlayer.wFaceID;
            texturename += number.ToString();
            if (xGamePlayer.wFaceID <= 6)
            {
                GameObject.Find("Player3/HeadImage").GetComponent<UITexture>().mainTexture = Resources.Load("Sprites/Texture/" + texturename) as Texture;
            }
            else
            {
                DownLoadManager.Instance.StartDownLoadFace(xGamePlayer.dwUserID, xGamePlayer.wFaceID);
            }
            GameObject.Find("Player3/UserID").GetComponent<UILabel>().text = Utility.GetPlatfromEncodingString(xGamePlayer.szName);
            GameObject.Find("Player3/Coin/Coin").GetComponent<UILabel>().text = xGamePlayer.lScore.ToString();
            RightVIP.gameObject.SetActive(false);
            // The badge was hidden just above, so a previous occupant's badge does not remain for
            // a player without member order.
            if(xGamePlayer.cbMemberOrder != 0)
            {
                RightVIP.gameObject.SetActive(true);
            }
        }

        if (IndexPlayer == 2)
        {
            if (dGamePlayer.cbUserStatus == GameConstants.US_READY)
            {
                AddChatTip(2, ChatTip.ReadyTip);
            }
            else
            {
                SetPlayerTimer(IndexPlayer, 0);
            }

            dUIPlayer.SetActive(true);

            dSex = dGamePlayer.cbGender;
            string texturename = dSex == GameConstants.GENDER_FEMALE ? "WT0" : "MT0";
            int number = dGamePlayer.wFaceID > 6 ? 1 : dGamePlayer.wFaceID;
            texturename += number.ToString();
            if (dGamePlayer.wFaceID <= 6)
            {
                GameObject.Find("Player2/HeadImage").GetComponent<UITexture>().mainTexture = Resources.Load("Sprites/Texture/" + texturename) as Texture;
            }
            else
            {
                DownLoadManager.Instance.StartDownLoadFace(dGamePlayer.dwUserID, dGamePlayer.wFaceID);
            }
            GameObject.Find("Player2/UserID").GetComponent<UILabel>().text = Utility.GetPlatfromEncodingString(dGamePlayer.szName);
            GameObject.Find("Player2/Coin/Coin").GetComponent<UILabel>().text = dGamePlayer.lScore.ToString();
            TopVIP.gameObject.SetActive(false);
            if (dGamePlayer.cbMemberOrder != 0)
            {
                TopVIP.gameObject.SetActive(true);
            }
        }

        if (IndexPlayer == 1)
        {
            if (sGamePlayer.cbUserStatus == GameConstants.US_READY)
            {
                AddChatTip(1, ChatTip.ReadyTip);
            }
            else
            {
                SetPlayerTimer(IndexPlayer, 0);
            }

            sUIPlayer.SetActive(true);
            sSex = sGamePlayer.cbGender;
            string texturename = sSex == GameConstants.GENDER_FEMALE ? "WT0" : "MT0";
            int number = sGamePlayer.wFaceID > 6 ? 1 : sGamePlayer.wFaceID;
            texturename += number.ToString();
            if (sGamePlayer.wFaceID <= 6)
            {
                GameObject.Find("Player1/HeadImage").GetComponent<UITexture>().mainTexture = Resources.Load("Sprites/Texture/" + texturename) as Texture;
            }
            else
            {
                DownLoadManager.Instance.StartDownLoadFace(sGamePlayer.dwUserID, sGamePlayer.wFaceID);
            }
            GameObject.Find("Player1/UserID").GetComponent<UILabel>().text = Utility.GetPlatfromEncodingString(sGamePlayer.szName);
            GameObject.Find("Player1/Coin/Coin").GetComponent<UILabel>().text = sGamePlayer.lScore.ToString();
            LeftVIP.gameObject.SetActive(false);
            if (sGamePlayer.cbMemberOrder != 0)
            {
                LeftVIP.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Scans the room players at this table and assigns each one whose chair matches a slot. A slot
    /// with no match keeps whatever player it held before; callers that need an empty slot set it
    /// to null themselves, as TableUserStatus does.
    /// </summary>
    public void CheckTablePlayer()
    {
        Dictionary<uint, GamePlayer> dict = DataManager.Instance.RoomData.GetRoomPlayers();
        // The keys are copied into a list, and each player is read by key from the dictionary
        // inside the loop.
        List<uint> keys = new List<uint>(dict.Keys);
        foreach (uint userid in keys)
        {
            GamePlayer player = dict[userid];
            if (player.wTableID == DataManager.Instance.GameData.meTableID)
            {
                if (player.wChairID == xPlayer)
                {
                    xGamePlayer = player;
                }
            
                if (player.wChairID == sPlayer)
                {
                    sGamePlayer = player;
                }

                if (player.wChairID == dPlayer)
                {
                    dGamePlayer = player;
                }
            }
        }
        setGamePlayer();
    }
    /// <summary>
    /// 获取玩家信息
    /// </summary>
    private void setGamePlayer()
    {
        // Refreshes slots 3, 2 and 1 from the three seat records: null hides the seat, anything
        // else redraws it. Each call redraws all three slots even when only one seat changed.
        if (xGamePlayer == null)
        {
            RemovePlayer(3);
        }
        else
        {
            AddPlayer(3);
        }

        if (dGamePlayer == null)
        {
            RemovePlayer(2);
        }
        else
        {
            AddPlayer(2);
        }

        if (sGamePlayer == null)
        {
            RemovePlayer(1);
        }
        else
        {
            AddPlayer(1);
        }
    }
    /// <summary>
    /// 发牌初始动画0
    /// </summary>
    private void HandCardAnimaition()
    {
        // Driven by InvokeRepeating every 0.3 s. Ticks 1–3 show the first 4, 8 and 12 hand cards,
        // so CardIndexArray needs at least 12 entries; tick 4 shows the whole hand, prompts for
        // the three cards to exchange, resets the counter and cancels the repeat.
        HandCardAnimaton++;
        if (HandCardAnimaton < 4)
        {
            // The slice grows by four per tick: tick 2 copies entries 0–7.
            int[] newArr = new int[HandCardAnimaton * 4];
            for (int i = 0; i < HandCardAnimaton * 4; i++)
            {
                newArr[i] = CardGroupManager.Instance.CardIndexArray[i];
            }
            SendCardSound();
            CardGroupManager.Instance.UpsetHandCards(newArr);
        }
        else if (HandCardAnimaton == 4)
        {
            // The counter is reset before cancelling, so the next deal starts again from tick 1.
            HandCardAnimaton = 0;
            SendCardSound();
            CardGroupManager.Instance.UpsetHandCards(CardGroupManager.Instance.CardIndexArray);
            string value = "选择你要换的三张牌";
            AddHuTip(ChatP0, value);
            base.CancelInvoke("HandCardAnimaition");
        }
    }
    /// <summary>
    /// 发牌初始动画1
    /// </summary>
    private void UserHandCardAnimation()
    {
        // Same cadence for the three other seats: 4, 8 and 12 face-down cards, then 13, or 14 for
        // the banker's seat. It reads w_BankUser, so setBankerInfo must arrive before the deal.
        userHandCardAnimation++;
        if (userHandCardAnimation < 4)
        {
            SendCardSound();
            CardGroupManager.Instance.AddUserHandCard(1, userHandCardAnimation * 4);
            CardGroupManager.Instance.AddUserHandCard(2, userHandCardAnimation * 4);
            CardGroupManager.Instance.AddUserHandCard(3, userHandCardAnimation * 4);
        }
        else if (userHandCardAnimation == 4)
        {
            userHandCardAnimation = 0;
            SendCardSound();
                    
            if (w_BankUser == sPlayer)
            {
                CardGroupManager.Instance.AddUserHandCard(1, 14);
            }
            else
            {
                CardGroupManager.Instance.AddUserHandCard(1, 13);
            }
            if (w_BankUser == dPlayer)
            {
                CardGroupManager.Instance.AddUserHandCard(2, 14);
            }
            else
            {
                CardGroupManager.Instance.AddUserHandCard(2, 13);
            }
            if (w_BankUser == xPlayer)
            {
                CardGroupManager.Instance.AddUserHandCard(3, 14);
            }
            else
            {
                CardGroupManager.Instance.AddUserHandCard(3, 13);
            }
            base.CancelInvoke("UserHandCardAnimation");
        }
    }
    void HuangSanZhang(CMDXueLiu.CMD_S_HuanSanZhang huanSanZhang)
    {
        btn_ExchangeTableOnTable.SetActive(false);
        CardGroupManager.Instance.CardCount = huanSanZhang.cbCardCount;
        int[] CardData = new int[huanSanZhang.cbCardCount];
        for (int i = 0; i < huanSanZhang.cbCardCount; i++)
        {
            CardData[i] = huanSanZhang.cbCardData[i];
        }
        CardGroupManager.Instance.CardIndexArray = CardData;
        xueliuLogic.ShowCardData("换完三张", CardGroupManager.Instance.CardIndexArray);
        PaidunManager.Instance.SendAllCard();

        // Both repeats start after 0.1 s and tick every 0.3 s, so the deal finishes on the fourth
        // tick, about 1 s later. The method names are given as strings here and in CancelInvoke,
        // so renaming either method stops the animation from starting or ending.
        InvokeRepeating("HandCardAnimaition", 0.1f, 0.3f);
        InvokeRepeating("UserHandCardAnimation", 0.1f, 0.3f);
        SetGameStatus(GameConstants.GS_MJ_HUANSANZHANG);
        // If the player does not confirm three cards within 15 s, AutoHuanSanZhangCard picks them.
        SetPlayerTimer(0, 15, AutoHuanSanZhangCard);  // 换三张时钟					
    }
    /// <summary>
    /// Stores the banker chair only; markers are shown later at game start.
    /// </summary>
    void setBankerInfo(CMDXueLiu.CMD_S_Banker bankerinfo)
    {
        w_BankUser = bankerinfo.wBankerUser;
    }
    /// <summary>
    /// Sets the wall start from the dice. A chair is derived from the banker and the point and
    /// passed with the point to PaidunManager.SetInfo, and the dice animation is shown with the
    /// same point.
    /// </summary>
    void QueDingPaiDun(CMDXueLiu.CMD_S_QueDingPaiDun PaiDun)
    {
        SetGameStatus(GameConstants.GS_MJ_PAIDUN);

        // The point is the high byte of wSiceCount: 0x0305 gives 3.
        int Point = (((PaiDun.wSiceCount >> 8) & 0xFF));
        CleraChatTip(0);
        CleraChatTip(1);
        CleraChatTip(2);
        CleraChatTip(3);

        PlayDisSound();
        int BankerDirection = 0;
        
        // Same values as the static chairMap; w_BankUser must be 0–3 to index it.
        int[,] chairMap = new int[,] { { 3, 2, 1 }, { 0, 3, 2 }, { 1, 0, 3 }, { 2, 1, 0 } };
        
        // Points 1, 3 and 5 take column 1 (banker + 2), points 2 and 6 column 0 (banker + 3), and
        // point 4 column 2 (banker + 1); any other value keeps 0. For banker 1 and point 3 the
        // result is chairMap[1,1] = 3.
        if (Point == 1 || Point == 3 || Point == 5)
        {
            BankerDirection = chairMap[w_BankUser, 1];
        }
        if (Point == 2 || Point == 6)
        {
            BankerDirection = chairMap[w_BankUser, 0];
        }
        if (Point == 4)
        {
            BankerDirection = chairMap[w_BankUser, 2];
        }
        PaidunManager.Instance.SetInfo(Point, BankerDirection);
        GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Animation/DiceAnima");
        prefab = NGUITools.AddChild(GameObject.Find("UI Root/GameUI/ClockManage"), prefab);
        if (SaiZiAnima.Instance != null)
        {
            SaiZiAnima.Instance.point = Point;
        }

        // The wait passed to Utility.Wait is the server's phase time minus 2: a phase time of 5
        // stops the dice after 3 s.
        StartCoroutine(Utility.Wait(PaiDun.cbQueDingPaiDunTime - 2f,StopSaizi)); 

    }
    /// <summary>
    /// Play begins: the overlay is removed, the cell score, action card and bits, current and
    /// banker chairs are stored, and the banker marker is shown. The hand is rebuilt from the first
    /// CardGroupManager.CardCount entries, the count stored at the deal.
    /// </summary>
    void EventStartGame(CMDXueLiu.CMD_S_GameStart cbGameStart)
    {
        SetGameStatus(GameConstants.GS_MJ_PLAY);
        if (GameObject.Find("Exchange3Mask(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("Exchange3Mask(Clone)"));
        }

            ScoreLabel.text = cbGameStart.lCellScore.ToString();
            m_ActionMask = cbGameStart.cbActionCard;
            m_ActionCode = cbGameStart.cbUserAction;
            w_CurrentUser = cbGameStart.wCurrentUser;
            w_BankUser = cbGameStart.wBankerUser;
            // Only one marker is shown, for the first chair that matches in the order slot 1, slot
            // 3, slot 2, local.
            if (w_BankUser == sPlayer)
            {
                if (!sPlayerBanker.activeSelf)
                {
                    sPlayerBanker.SetActive(true);
                }
            }
            else if (w_BankUser == xPlayer)
            {
                if (!xPlayerBanker.activeSelf)
                {
                    xPlayerBanker.SetActive(true);
                }
            }
            else if (w_BankUser == dPlayer)
            {
                if (!dPlayerBanker.activeSelf)
                {
                    dPlayerBanker.SetActive(true);
                }
            }
            else if (w_BankUser == DataManager.Instance.GameData.meChairID)
            {
                if (!CurrentPlayerBanker.activeSelf)
                {
                    CurrentPlayerBanker.SetActive(true);
                }
            }
            // CardCount must have been set by HuangSanZhang or a reconnect; cbCardData must hold
            // at least that many entries.
            int[] CardData = new int[CardGroupManager.Instance.CardCount];
            for (int i = 0; i < CardData.Length; i++)
            {
                CardData[i] = cbGameStart.cbCardData[i];
            }
            CardGroupManager.Instance.CardIndexArray = CardData;
            CardGroupManager.Instance.UpsetHandCards(CardGroupManager.Instance.CardIndexArray);
            // Only the banker acts on game start; the other seats wait for their first draw in
            // SendCards.
            if (cbGameStart.wBankerUser == DataManager.Instance.GameData.meChairID)
            {
                string value = "请选择你要出的牌";
                AddHuTip(ChatP0, value);
                // Ting analysis is skipped while the hand tests positive for HuaZhu.
                if (!xueliuLogic.IsHuaZhu(CardGroupManager.Instance.CardIndexArray, CardGroupManager.Instance.GetOperateCards()))
                {
                    CardGroupManager.Instance.StartAnlyseTing(CardGroupManager.Instance.CardIndexArray);
                }
                if (!isTrustee)
                {
                    // Prompt codes used throughout: 6 = bit 32 + hu + peng, 5 = bit 32 + hu, 3 =
                    // hu + peng, 4 = bit 32, 2 = hu. The tests run from the largest combination
                    // down, so the first match wins.
                    if ((m_ActionCode & 32) != 0 && (m_ActionCode & GameConstants.WIK_CHI_HU) != 0 && (m_ActionCode & GameConstants.WIK_PENG) != 0)
                    {
                        GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                        prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                        prefab.GetComponent<Operate>().SetInfo(6);
                    }
                    else if ((m_ActionCode & 32) != 0 && (m_ActionCode & GameConstants.WIK_CHI_HU) != 0)
                    {
                        GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                        prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                        prefab.GetComponent<Operate>().SetInfo(5);
                    }
                    else if ((m_ActionCode & GameConstants.WIK_CHI_HU) != 0 && (m_ActionCode & GameConstants.WIK_PENG) != 0)
                    {
                        GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                        prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                        prefab.GetComponent<Operate>().SetInfo(3);
                    }
                    else if ((m_ActionCode & 32) != 0)
                    {
                        GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                        prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                        prefab.GetComponent<Operate>().SetInfo(4);
                    }
                    else if ((m_ActionCode & GameConstants.WIK_CHI_HU) != 0)
                    {
                        GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                        prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                        prefab.GetComponent<Operate>().SetInfo(2);
                    }
                    // Starts even when no prompt matched; AutoDaPai then discards the last card
                    // after 20 s.
                    SetPlayerTimer(0, 20, AutoDaPai); // 出牌时钟
                }
                else
                {
                    // Trustee replies at once: hu is claimed; with bit 32 a pass is sent and the
                    // last card is discarded; otherwise the last card is discarded.
                    if ((m_ActionCode & GameConstants.WIK_CHI_HU) != 0)
                    {
                        SendUtils.SendOpreate(GameConstants.WIK_CHI_HU,m_ActionMask);
                    }
                    else if ((m_ActionCode & 32) != 0)
                    {
                        SendUtils.SendOpreate(GameConstants.WIK_NULL, Instance.m_ActionMask);
                        UserTrusteeOutCard();
                    }
                    else
                    {
                        UserTrusteeOutCard();
                    }
                }

            }


    }
    /// <summary>
    /// Dice for the exchange direction. The point, taken from the high byte of wSiceCount, picks
    /// the animation: 1–2 give 0, 5–6 give 1, 3–4 give 2, and other values play none.
    /// </summary>
    void EventQueDingHuangjia(CMDXueLiu.CMD_S_QueDingHuanJia quedinghuanjia)
    {
        SetGameStatus(GameConstants.GS_MJ_HUANJIA);
        int Point = (((quedinghuanjia.wSiceCount >> 8) & 0xFF));
      PlayDisSound();
        GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Animation/DiceAnima");
        prefab = NGUITools.AddChild(GameObject.Find("UI Root/GameUI/ClockManage"), prefab);
        if (SaiZiAnima.Instance != null)
        {
            SaiZiAnima.Instance.point = Point;
        }
            StartCoroutine(Utility.Wait(quedinghuanjia.cbQueDingHuanJiaTime - 2f, StopSaizi)); 
        // HuanSanZhangAnimation may not exist yet, so each call is guarded; without it the
        // direction is not shown, but the hand is still trimmed below.
        if (Point == 1 || Point == 2)
        {
            if (HuanSanZhangAnimation.Instance != null)
            {
                HuanSanZhangAnimation.Instance.ShowC3Anima(0);
            }
        }
        else if (Point == 5 || Point == 6)
        {
            if (HuanSanZhangAnimation.Instance != null)
            {
                HuanSanZhangAnimation.Instance.ShowC3Anima(1);
            }
        }
        else if (Point == 3 || Point == 4)
        {
            if (HuanSanZhangAnimation.Instance != null)
            {
                HuanSanZhangAnimation.Instance.ShowC3Anima(2);
            }
        }
        // The three cards in Exchange3CardData leave the hand here, so that array must already
        // hold the choice, from the auto-pick or the confirmed selection.
        int[] newCards = new int[3];
        for (int i = 0; i < 3; i++)
        {
            newCards[i] = CardGroupManager.Instance.Exchange3CardData[i];
        }
        CardGroupManager.Instance.CardIndexArray = xueliuLogic.DeleteArr(newCards, CardGroupManager.Instance.CardIndexArray);
        CardGroupManager.Instance.UpsetHandCards(CardGroupManager.Instance.CardIndexArray);
    }
    /// <summary>
    /// A seat has handed over its three cards. The local chair maps to animation slot 0, dPlayer to
    /// 2, xPlayer to 3, and any other chair to 1.
    /// </summary>
    void EventExchangeCard(CMDXueLiu.CMD_S_CardExchanger exchangeCard)
    {
        HuanSanZhang.SetActive(true);
        SendCardSound();
        if (exchangeCard.wChairID == DataManager.Instance.GameData.meChairID)
        {
            if (HuanSanZhangAnimation.Instance != null)
            {
                HuanSanZhangAnimation.Instance.Load3Card(0);
            }
        }
        else if (exchangeCard.wChairID == dPlayer)
        {
            if (HuanSanZhangAnimation.Instance != null)
            {
                HuanSanZhangAnimation.Instance.Load3Card(2);
            }
        }
        else if (exchangeCard.wChairID == xPlayer)
        {
            if (HuanSanZhangAnimation.Instance != null)
            {
                HuanSanZhangAnimation.Instance.Load3Card(3);
            }
        }
        else
        {
            if (HuanSanZhangAnimation.Instance != null)
            {
                HuanSanZhangAnimation.Instance.Load3Card(1);
            }

        }
    }
    void EventExchangeCardResult(CMDXueLiu.CMD_S_ExchangeCardResult exchangeCardResult)
    {
        // Hides both choice buttons once the exchange result arrives.
        btn_Cansel.SetActive(false);
        btn_ReChooseSan.SetActive(false);
        int Point = (((exchangeCardResult.wSiceCount >> 8) & 0xFF));
    }
    void PlayerOutCards(CMDXueLiu.CMD_S_OutCard OutCard)// 玩家出牌的时候 界面显示出牌
    {
        Debug.Log("打出的牌值：" + OutCard.cbOutCardData);
        CardGroupManager.Instance.AddOutCard(OutCard.wOutCardUser, OutCard.cbOutCardData);
    }

    /// <summary>
    /// Every draw advances the wall display, and the card and action bits are stored for the timers
    /// and prompts. Another seat's draw adds a face-down card (-1) and a 20-second clock that only
    /// warns. A local draw goes into the draw slot and is appended to the hand, then the trustee,
    /// post-win or normal path decides the reply.
    /// </summary>
    void SendCards(CMDXueLiu.CMD_S_SendCard SendData) // 玩家起牌的时候 界面显示起牌
    {
        Debug.Log("起的牌值：" + SendData.cbCardData);
        SendCardSound();
        PaidunManager.Instance.SendCard();
        m_ActionMask = SendData.cbCardData;
        m_ActionCode = SendData.cbActionMask;
        w_CurrentUser = SendData.wCurrentUser;
        // The three seat checks are separate ifs, but a chair matches at most one of them.
        if (SendData.wCurrentUser == sPlayer)
        {
            SetPlayerTimer(1, 20, TimeStart);  // 玩家出牌时钟
            CardGroupManager.Instance.AddSendCard(1, -1);
        }

        if (SendData.wCurrentUser == dPlayer)
        {
            SetPlayerTimer(2, 20, TimeStart);  // 玩家出牌时钟
            CardGroupManager.Instance.AddSendCard(2, -1);
        }

        if (SendData.wCurrentUser == xPlayer)
        {
            SetPlayerTimer(3, 20, TimeStart);  // 玩家出牌时钟
            CardGroupManager.Instance.AddSendCard(3, -1);
        }
        if (SendData.wCurrentUser == DataManager.Instance.GameData.meChairID)
        {
            // The overlay added by SendOutCard comes off when the local player draws again.
            if (GameObject.Find("Exchange3Mask(Clone)") != null)
            {
                NGUITools.Destroy(GameObject.Find("Exchange3Mask(Clone)"));
            }
            SendCardData = SendData.cbCardData;
            int data = SendData.cbCardData;     
            CardGroupManager.Instance.AddSendCard(0, data);

            // After a gang the replacement card arrives. The copy passed to StartAnlyseTing has
            // the four lastGangCardIndex values passed to DeleteArr and the new card added, while
            // CardIndexArray itself only gains the new card.
            if (SendData.bIsGang)
            {
                int index = CardGroupManager.Instance.lastGangCardIndex;
                int[] gangCards = new int[] { index, index, index, index };
                int[] temp_CardData = new int[CardGroupManager.Instance.CardIndexArray.Length];
                for (int i = 0; i < temp_CardData.Length; i++)
                {
                    temp_CardData[i] = CardGroupManager.Instance.CardIndexArray[i];
                }
                temp_CardData = xueliuLogic.DeleteArr(gangCards, temp_CardData);
                temp_CardData = xueliuLogic.AddItem(SendCardData, temp_CardData);
                CardGroupManager.Instance.CardIndexArray = xueliuLogic.AddItem(SendCardData, CardGroupManager.Instance.CardIndexArray);
                if (!xueliuLogic.IsHuaZhu(CardGroupManager.Instance.CardIndexArray, CardGroupManager.Instance.GetOperateCards()))
                {
                    CardGroupManager.Instance.StartAnlyseTing(temp_CardData);
                }
            }
            else
            {
                CardGroupManager.Instance.CardIndexArray = xueliuLogic.AddItem(SendCardData, CardGroupManager.Instance.CardIndexArray);
                CardGroupManager.Instance.StartAnlyseTing(CardGroupManager.Instance.CardIndexArray);
            }
            // Trustee replies at once: hu ends the handler, and with bit 32 a pass is sent before
            // the discard.
            if (isTrustee)
            {
                if ((m_ActionCode & GameConstants.WIK_CHI_HU) != 0)
                {
                    SendUtils.SendOpreate(GameConstants.WIK_CHI_HU,m_ActionMask);
                    return;
                }
                else if ((m_ActionCode & 32) != 0)
                {
                    SendUtils.SendOpreate(GameConstants.WIK_NULL,Instance.m_ActionMask);
                    UserTrusteeOutCard();
                }
                else
                {
                    UserTrusteeOutCard();
                }

            }
            else
            {
                // After a win the player keeps drawing: hu is claimed after 2 s, bit 32 opens
                // prompt 4 with a 20-second timeout, and any other draw is discarded by HuCardOut
                // after 2 s.
                if (isHu)//出牌按钮相应事件
                {
                    if (!isTrustee)
                    {
                        if ((m_ActionCode & GameConstants.WIK_CHI_HU) != 0)
                        {
                            // HuCard and HuCardOut are invoked by name, so renaming either method
                            // breaks these calls without a compile error.
                            Invoke("HuCard", 2);
                        }
                        else if ((m_ActionCode & 32) != 0)
                        {
                            GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                            prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                            prefab.GetComponent<Operate>().SetInfo(4);
                            SetPlayerTimer(0, 20, OperateNotifyTime); // 出牌时钟

                        }
                        else
                        {
                            Invoke("HuCardOut", 2);
                        }
                    }
                }
                else if ((m_ActionCode & GameConstants.WIK_CHI_HU) != 0 && (m_ActionCode & 32) != 0 && (m_ActionCode & GameConstants.WIK_PENG) != 0)
                {
                    GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                    prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                    prefab.GetComponent<Operate>().SetInfo(6);
                    SetPlayerTimer(0, 20, OperateNotifyTime); // 出牌时钟
                }
                else if ((m_ActionCode & GameConstants.WIK_CHI_HU) != 0 && (m_ActionCode & 32) != 0)
                {
                    GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                    prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                    prefab.GetComponent<Operate>().SetInfo(5);
                    SetPlayerTimer(0, 20, OperateNotifyTime); // 出牌时钟
                }
                else if ((m_ActionCode & GameConstants.WIK_CHI_HU) != 0 && (m_ActionCode & GameConstants.WIK_PENG) != 0)
                {
                    GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                    prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                    prefab.GetComponent<Operate>().SetInfo(3);
                    SetPlayerTimer(0, 20, OperateNotifyTime); // 出牌时钟
                }
                else if ((m_ActionCode & 32) != 0)
                {
                    GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                    prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                    prefab.GetComponent<Operate>().SetInfo(4);
                    SetPlayerTimer(0, 20, OperateNotifyTime); // 出牌时钟
                }
                else if ((m_ActionCode & GameConstants.WIK_CHI_HU) != 0)
                {
                    GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                    prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                    prefab.GetComponent<Operate>().SetInfo(2);
                    SetPlayerTimer(0, 20, OperateNotifyTime); // 出牌时钟
                }
                else
                {
                    // No action offered: a plain 20-second discard clock and the discard tip.
                    SetPlayerTimer(0, 20, AutoDaPai); // 出牌时钟
                    string value = "请选择你要出的牌";
                    AddHuTip(ChatP0, value);
                }
            }

        }

    }
    /// <summary>
    /// An action is offered to the local player. Trustee replies at once with hu or a pass. After a
    /// win only hu is considered, claimed after 2 s, and other offers get no reply here. Otherwise
    /// a 20-second timeout starts and the matching prompt opens.
    /// </summary>
    void OperateNotify(CMDXueLiu.CMD_S_OperateNotify OperateNotify)
    {
        Debug.Log("操作数：" + OperateNotify.cbActionMask);
        m_ActionMask = OperateNotify.cbActionCard;
        m_ActionCode = OperateNotify.cbActionMask;
        if (isTrustee)
        {
            if ((m_ActionCode & GameConstants.WIK_CHI_HU) != 0)
            {
                SendUtils.SendOpreate(GameConstants.WIK_CHI_HU,m_ActionMask);
            }
            else
            {
                SendUtils.SendOpreate(GameConstants.WIK_NULL,Instance.m_ActionMask);
            }
        }
        else if(isHu)
        {
            if ((OperateNotify.cbActionMask & GameConstants.WIK_CHI_HU) != 0)
            {
                Invoke("HuCard", 2);
            }
        }
        else
        {

            // The timeout starts before the prompt is built, so the clock runs even when no branch
            // below matches.
            SetPlayerTimer(0, 20, OperateNotifyTime); // 玩家操作时钟
            if ((OperateNotify.cbActionMask & 32) != 0 && (OperateNotify.cbActionMask & GameConstants.WIK_CHI_HU) != 0 && (OperateNotify.cbActionMask & GameConstants.WIK_PENG) != 0)
            {
                GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                prefab.GetComponent<Operate>().SetInfo(6);
            }
            else if ((OperateNotify.cbActionMask & 32) != 0 && (OperateNotify.cbActionMask & GameConstants.WIK_CHI_HU) != 0)
            {
                GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                prefab.GetComponent<Operate>().SetInfo(5);
            }
            else if ((OperateNotify.cbActionMask & GameConstants.WIK_CHI_HU) != 0 && (OperateNotify.cbActionMask & GameConstants.WIK_PENG) != 0)
            {
                GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                prefab.GetComponent<Operate>().SetInfo(3);
            }
            else if ((OperateNotify.cbActionMask & GameConstants.WIK_CHI_HU) != 0)
            {
                GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                prefab.GetComponent<Operate>().SetInfo(2);
            }
            else if ((OperateNotify.cbActionMask & 32) != 0 && (OperateNotify.cbActionMask & GameConstants.WIK_PENG) != 0)
            {
                GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                prefab.GetComponent<Operate>().SetInfo(1);
            }
            else if ((OperateNotify.cbActionMask & 32) != 0)
            {
                GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                prefab.GetComponent<Operate>().SetInfo(4);
            }
            else if ((OperateNotify.cbActionMask & GameConstants.WIK_PENG) != 0 && Operate.Instance == null)
            {
                GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
                prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
                prefab.GetComponent<Operate>().SetInfo(0);
            }
        }

    }
    /// <summary>
    /// A claim went through: the operator becomes the current chair, the meld is drawn, and if the
    /// card came from another seat its newest discard is removed by isleftCards.
    /// </summary>
    void OpreateResult(CMDXueLiu.CMD_S_OperateResult OperateResult)
    {
        Debug.Log("操作结果牌值：" + OperateResult.cbOperateCard);
        Instance.w_CurrentUser = OperateResult.wOperateUser;
        CardGroupManager.Instance.AddOperateCards(OperateResult.wOperateUser, OperateResult.wProvideUser, OperateResult.cbOperateCard, OperateResult.cbOperateCode);
        isleftCards(OperateResult.wProvideUser, OperateResult.wOperateUser);
    }


    // 显示赢钱动画
    void UserHuCard(CMDXueLiu.CMD_S_NotifyUserHu NotifyUserHu) 
    {

        // Announces a win. Several seats can win on one card, flagged per chair in bWinUser, and
        // equal wHuUser and wProvideUser mark a self-drawn win. The winning card is removed from
        // where it was, hu cards are added for every winner, and money numbers follow for winners
        // and payers.
        PlayFangPaoSound(NotifyUserHu.wHuUser, NotifyUserHu.wProvideUser);
        // Local self-draw: the card leaves the hand and the draw slot, and its remaining count in
        // CardCountList drops by one, for example from 3 to 2.
        if (NotifyUserHu.wProvideUser == NotifyUserHu.wHuUser && NotifyUserHu.wHuUser == DataManager.Instance.GameData.meChairID)
        {
            int CardData = NotifyUserHu.cbChiHuCard;
            CardGroupManager.Instance.CardIndexArray = xueliuLogic.DeleteItem(CardData, CardGroupManager.Instance.CardIndexArray);
            CardGroupManager.Instance.UpsetHandCards(CardGroupManager.Instance.CardIndexArray);
            CardGroupManager.Instance.ClearSendCard(0);
            int count = CardGroupManager.Instance.CardCountList[CardData];
            CardGroupManager.Instance.CardCountList[CardData] = count - 1;
        }
        else
        {

            // Any win that is not a local self-draw clears the local draw slot child by child.
            while (CardGroupManager.Instance.MySendCardPoint.transform.childCount != 0)
            {
                NGUITools.Destroy(CardGroupManager.Instance.MySendCardPoint.transform.GetChild(0));
            }
        }
        // Any open prompt is closed, since the win settles the pending action.
        if (Operate.Instance != null)
        {
            Operate.Instance.HideSelf();
        }

        // Robbed gang: the card leaves the provider's hand; for another seat one face-down card is
        // removed from its hand anchor.
        if (NotifyUserHu.bRobingGangHU)
        {
            if (NotifyUserHu.wProvideUser == DataManager.Instance.GameData.meChairID)
            {
                CardGroupManager.Instance.CardIndexArray = xueliuLogic.DeleteItem(NotifyUserHu.cbChiHuCard, CardGroupManager.Instance.CardIndexArray);
                CardGroupManager.Instance.UpsetHandCards(CardGroupManager.Instance.CardIndexArray);
            }
            else if (NotifyUserHu.wProvideUser == sPlayer)
            {
                NGUITools.Destroy(LeftHandCardPoint.transform.GetChild(0));
            }
            else if (NotifyUserHu.wProvideUser == dPlayer)
            {
                NGUITools.Destroy(TopHandCardPoint.transform.GetChild(0));
            }
            else if (NotifyUserHu.wProvideUser == xPlayer)
            {
                NGUITools.Destroy(RightHandCardPoint.transform.GetChild(0));
            }
        }
        // The card value is kept for the hu-card calls below.
        int card = NotifyUserHu.cbChiHuCard;
        // Removes the provider's newest discard when the winner took it from another seat.
        isleftCards(NotifyUserHu.wProvideUser, NotifyUserHu.wHuUser);
        // bWinUser is indexed by chair, so each of the four chairs is checked on its own.
        if (NotifyUserHu.bWinUser[DataManager.Instance.GameData.meChairID])
        {
            CardGroupManager.Instance.AddHuCard(DataManager.Instance.GameData.meChairID, NotifyUserHu.wProvideUser, card);
        }
        if (NotifyUserHu.bWinUser[sPlayer])
        {
            CardGroupManager.Instance.AddHuCard(sPlayer, NotifyUserHu.wProvideUser, card);
        }
        if (NotifyUserHu.bWinUser[dPlayer])
        {
            CardGroupManager.Instance.AddHuCard(dPlayer, NotifyUserHu.wProvideUser, card);
        }
        if (NotifyUserHu.bWinUser[xPlayer])
        {
            CardGroupManager.Instance.AddHuCard(xPlayer, NotifyUserHu.wProvideUser, card);
        }
        // Another seat's self-draw: its draw slot is cleared (slot 0 if the chair matches none)
        // and the card's remaining count drops by one.
        if (NotifyUserHu.wProvideUser == NotifyUserHu.wHuUser)
        {
            if (NotifyUserHu.wProvideUser != DataManager.Instance.GameData.meChairID)
            {
                int provider = 0;
                if (NotifyUserHu.wProvideUser == sPlayer)
                {
                    provider = 1;
                }
                else if (NotifyUserHu.wProvideUser == dPlayer)
                {
                    provider = 2;
                }
                else if (NotifyUserHu.wProvideUser == xPlayer)
                {
                    provider = 3;

                }
                CardGroupManager.Instance.ClearSendCard(provider);
                int count = CardGroupManager.Instance.CardCountList[NotifyUserHu.cbChiHuCard];
                CardGroupManager.Instance.CardCountList[NotifyUserHu.cbChiHuCard] = count - 1;
            }
        }
        GameObject showOutCardPoint = ChatP0;
        // Local win: isHu switches later draws to the automatic path, the ting list goes to
        // TingCardData, and a single HuMask covers the hand, sized to the hand anchor's width.
        if (NotifyUserHu.bWinUser[DataManager.Instance.GameData.meChairID])
        {
            isHu = true;
            showOutCardPoint = ChatP0;
            // The mask's width and position are read from the hand anchor before the mask is
            // created.
            int MaskWidht = CurrentHandCardPoint.GetComponent<UIWidget>().width;
            float MaskPositionX = CurrentHandCardPoint.transform.position.x;
            float MaskPositionY = CurrentHandCardPoint.transform.position.y;
            GameObject HuMask = null;
            if (TingCardData.Instance != null)
            {
                int[] tingCards = new int[CardGroupManager.Instance.TingCardList.Count];
                for (int i = 0; i < tingCards.Length; i++)
                {
                    tingCards[i] = CardGroupManager.Instance.TingCardList[i];
                }
                TingCardData.Instance.AddCard(tingCards);
            }
            if (GameObject.Find("HuMask(Clone)") == null)
            {
                HuMask = (GameObject)Resources.Load("Prefabs/XueLiu/Common/HuMask");
                HuMask = NGUITools.AddChild(GameObject.Find("GameUI"), HuMask);
                HuMask.GetComponent<MaskManager>().setInfo(MaskWidht, MaskPositionX, MaskPositionY);
            }
            // lHuScore holds a long per chair and is cast to int for the animation.
            int Score = (int)NotifyUserHu.lHuScore[DataManager.Instance.GameData.meChairID];

            PlayMoneyNumberAnim(showOutCardPoint, Score, string.Empty, string.Empty);
            PlayHuAnim(NotifyUserHu.wChiHuKind[DataManager.Instance.GameData.meChairID]);
        }
        if (NotifyUserHu.bWinUser[sPlayer])
        {
            showOutCardPoint = ChatP1;
            int Score = (int)NotifyUserHu.lHuScore[sPlayer];
            PlayMoneyNumberAnim(showOutCardPoint, Score, string.Empty, string.Empty);
            PlayHuAnim(NotifyUserHu.wChiHuKind[sPlayer]);
        }
        if (NotifyUserHu.bWinUser[dPlayer])
        {
            showOutCardPoint = ChatP2;
            int Score = (int)NotifyUserHu.lHuScore[dPlayer];
            PlayMoneyNumberAnim(showOutCardPoint, Score, string.Empty, string.Empty);
            PlayHuAnim(NotifyUserHu.wChiHuKind[dPlayer]);
        }
        if (NotifyUserHu.bWinUser[xPlayer])
        {
            showOutCardPoint = ChatP3;
            int Score = (int)NotifyUserHu.lHuScore[xPlayer];
            PlayMoneyNumberAnim(showOutCardPoint, Score, string.Empty, string.Empty);
            PlayHuAnim(NotifyUserHu.wChiHuKind[xPlayer]);
        }


        // Self-draw: every slot except showOutCardPoint shows its own score; showOutCardPoint ends
        // as the last winner found in the order local, 1, 2, 3. The local amount is added to
        // myfangpaoScore.
        if (NotifyUserHu.wProvideUser == NotifyUserHu.wHuUser)
        {
            if (showOutCardPoint != ChatP0)
            {
                int Score = (int)NotifyUserHu.lHuScore[DataManager.Instance.GameData.meChairID];
                PlayMoneyNumberAnim(ChatP0, Score, string.Empty, string.Empty);
                CardGroupManager.Instance.myfangpaoScore += Score;
            }
            if (showOutCardPoint != ChatP1)
            {
                int Score = (int)NotifyUserHu.lHuScore[sPlayer];
                PlayMoneyNumberAnim(ChatP1, Score, string.Empty, string.Empty);

            }
            if (showOutCardPoint != ChatP2)
            {
                int Score = (int)NotifyUserHu.lHuScore[dPlayer];
                PlayMoneyNumberAnim(ChatP2, Score, string.Empty, string.Empty);

            }
            if (showOutCardPoint != ChatP3)
            {
                int Score = (int)NotifyUserHu.lHuScore[xPlayer];
                PlayMoneyNumberAnim(ChatP3, Score, string.Empty, string.Empty);
            }
        }
        else
        {
            // Win on a discard: only the provider's slot shows the provider's score, and that
            // score is added to myfangpaoScore when the provider is the local chair.
            if (NotifyUserHu.wProvideUser == DataManager.Instance.GameData.meChairID)
            {
                showOutCardPoint = ChatP0;
                CardGroupManager.Instance.myfangpaoScore += (int)NotifyUserHu.lHuScore[NotifyUserHu.wProvideUser];
            }
            if (NotifyUserHu.wProvideUser == sPlayer)
            {
                showOutCardPoint = ChatP1;

            }
            if (NotifyUserHu.wProvideUser == dPlayer)
            {
                showOutCardPoint = ChatP2;
            }
            if (NotifyUserHu.wProvideUser == xPlayer)
            {
                showOutCardPoint = ChatP3;
            }

            int Score = (int)NotifyUserHu.lHuScore[NotifyUserHu.wProvideUser];
            PlayMoneyNumberAnim(showOutCardPoint, Score, string.Empty, string.Empty);
        }
    }
    /// <summary>
    /// Round over: the phase goes back to free, the table-change limits reset, the coin labels
    /// refresh, every chair's hand is revealed, the scores are saved, the wall resets, a ready
    /// clock starts, the buttons come back and the end panel opens.
    /// </summary>
    void GameEndEvent(CMDXueLiu.CMD_S_GameEnd gameend)
    {
        SetGameStatus(GameConstants.GAME_SCENE_FREE);
        GameEndSound();
        // The table-change limit resets only here, so consecutive changes are counted between
        // finished rounds.
        Global.changeTableCount = 0;
        Global.changeTableEanble = true;
        // All three seat records must be non-null here; an empty seat throws on its label.
        GameObject.Find("Player0/Coin/Coin").GetComponent<UILabel>().text = CurrentPlayer.lScore.ToString();
        GameObject.Find("Player1/Coin/Coin").GetComponent<UILabel>().text = sGamePlayer.lScore.ToString();
        GameObject.Find("Player2/Coin/Coin").GetComponent<UILabel>().text = dGamePlayer.lScore.ToString();
        GameObject.Find("Player3/Coin/Coin").GetComponent<UILabel>().text = xGamePlayer.lScore.ToString();
        // cbCardData holds 14 cards per chair back to back: chair 2 reads entries 28–41. i is a
        // chair number and is passed as such to ShowUserHandCard.
        for (int i = 0; i < 4; i++)
        {
            int[] temp_CardData = new int[14];
            for (int j = 0; j < 14; j++)
            {
                temp_CardData[j] = gameend.cbCardData[j + i * temp_CardData.Length];
            }
            CardGroupManager.Instance.ShowUserHandCard(i, gameend.cbCardCount[i], temp_CardData);
        }
        GameEndScore = gameend.lGameScore;
        PaidunManager.Instance.Upset();

        // If nobody presses start within 15 s, ReadyOutTime stands the player up.
        SetPlayerTimer(0, 15, ReadyOutTime);  //准备时钟			
        btn_Start.SetActive(true);
        if (!Global.isTailor)
        {
            btn_ExchangeTableOnTable.SetActive(true);
        }
       
        UIManage.Instance.ShowPanel("Prefabs/XueLiu/Common/GameEnd");
        if (GameEnd.Instance != null)
        {
            GameEnd.Instance.setInfo(GameEndScore, (int)gameend.lTax);

        }
        // Destroying the marker ends trustee mode on the next Update.
        if (GameObject.Find("Android(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("Android(Clone)"));
        }
    }
    /// <summary>
    /// Handles seat changes. An own stand-up, with chair ushort.MaxValue, is handled first; for
    /// this table a sit fills the matching slot and a ready shows the tip and stops that seat's
    /// clock; with table ushort.MaxValue a seat whose player went FREE is emptied.
    /// </summary>
    void TableUserStatus(CMD_GR_UserStatus userStatus) 
    {

        if (userStatus.dwUserID == DataManager.Instance.UserData.userID && userStatus.wChairID == ushort.MaxValue)
        {
            // The stand-up chair and table are stored as they come; Start on the next table reads
            // meChairID again.
            DataManager.Instance.GameData.meChairID = userStatus.wChairID;
            DataManager.Instance.GameData.meTableID = userStatus.wTableID;
            if (IsTimeOut)
            {
                Reback();
                return;
            }
            if (IsChangeTable)
            {
                IsChangeTable = false;
                return;
            }
            // Reached only when neither the timeout nor the table-change flag applies: a FREE or
            // NULL status here means the server removed the player, and the table returns to Main.
            if (userStatus.cbUserStatus == GameConstants.US_FREE || userStatus.cbUserStatus == GameConstants.US_NULL)
            {
                Debug.Log("服务器退出");
                Reback();
            }
            return;
        }
        if (userStatus.wTableID != ushort.MaxValue)
        {
            // Compared with UserData.TableID, while CheckTablePlayer uses GameData.meTableID.
            if (userStatus.wTableID == DataManager.Instance.UserData.TableID)
            {
                // Each matching chair replaces that slot's record and redraws all three slots.
                if (userStatus.cbUserStatus == GameConstants.US_SIT)
                {
                    if (userStatus.wChairID == xPlayer)
                    {
                        xGamePlayer = DataManager.Instance.RoomData.GetPlayer(userStatus.dwUserID);
                        setGamePlayer();
                    }
                   
                    if (userStatus.wChairID == sPlayer)
                    {
                        sGamePlayer = DataManager.Instance.RoomData.GetPlayer(userStatus.dwUserID);
                        setGamePlayer();
                    }

                    if (userStatus.wChairID == dPlayer)
                    {
                        dGamePlayer = DataManager.Instance.RoomData.GetPlayer(userStatus.dwUserID);
                        setGamePlayer();
                    }

                    if (userStatus.wChairID == DataManager.Instance.UserData.userID)
                    {
                        Debug.Log("自己坐下----------------------------");
                    }
                }
                // The local ready stops the own clock, hides the start button and refreshes Sex
                // and player from the account; other seats only get the tip, the sound and a
                // stopped clock.
                if (userStatus.cbUserStatus == GameConstants.US_READY)
                {
                    if (userStatus.dwUserID == DataManager.Instance.UserData.userID)
                    {
                        StopTimer(0);
                        AddChatTip(0, ChatTip.ReadyTip);
                        btn_Start.SetActive(false);
                        GameStartSound();
                        if (DataManager.Instance.UserData.gender == GameGender.MAN)
                        {
                            Sex = GameConstants.GENDER_MANKIND;
                        }
                        else if (DataManager.Instance.UserData.gender == GameGender.FEMALE)
                        {
                            Sex = GameConstants.GENDER_FEMALE;
                        }
                        player = DataManager.Instance.RoomData.GetPlayer(userStatus.dwUserID);
                    }

                    if (xGamePlayer != null && xGamePlayer.dwUserID == userStatus.dwUserID)
                    {
                        StopTimer(3);
                        AddChatTip(3, ChatTip.ReadyTip);
                        GameStartSound();
                    }
                    if (dGamePlayer != null && dGamePlayer.dwUserID == userStatus.dwUserID)
                    {
                        StopTimer(2);
                        AddChatTip(2, ChatTip.ReadyTip);
                        GameStartSound();
                    }
                    if (sGamePlayer != null && sGamePlayer.dwUserID == userStatus.dwUserID)
                    {
                        StopTimer(1);
                        AddChatTip(1, ChatTip.ReadyTip);
                        GameStartSound();
                    }
                }
            }
        }
        else
        {
            // Leaving seats are set to null here, unlike in CheckTablePlayer, so setGamePlayer
            // hides them.
            if (xGamePlayer != null && userStatus.dwUserID == xGamePlayer.dwUserID && userStatus.cbUserStatus == GameConstants.US_FREE)  // 右玩家离开
            {
                xGamePlayer = null;
                StopTimer(3);
                setGamePlayer();
            }
            
            if (dGamePlayer != null && userStatus.dwUserID == dGamePlayer.dwUserID && userStatus.cbUserStatus == GameConstants.US_FREE) //上玩家离开
            {
                dGamePlayer = null;
                StopTimer(2);
                setGamePlayer();
            }
            if (sGamePlayer != null && userStatus.dwUserID == sGamePlayer.dwUserID && userStatus.cbUserStatus == GameConstants.US_FREE) //左玩家离开
            {
                StopTimer(1);
                sGamePlayer = null;
                setGamePlayer();
            }

            // The local user's own FREE status clears slot 0's bubbles and hides the local seat.
            if (userStatus.dwUserID == DataManager.Instance.UserData.userID && userStatus.cbUserStatus == GameConstants.US_FREE) // 自己离开自己的界面
            {
                CleraChatTip(0);
                UIPlayer.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Quick phrases are recognised by the second character. A message of two or more characters
    /// whose character at position 1 equals an index i of esaychat is shown as esaychat[i] and
    /// plays sound i. Only indices 0–9 can match, since a single character is compared with
    /// i.ToString().
    /// </summary>
    void EventUserChat(CMD_GR_UserChat chat)
    {
        string msg = Utility.GetPlatfromEncodingString(chat.szChatMessage);
        string newMsg = null;
        int index = -1;
        // Shorter or unmatched messages are shown as sent and index stays -1, so no sound plays;
        // with an empty esaychat the loop never runs and newMsg stays null.
        for (int i = 0; i < GameChatPanelManager.esaychat.Length; i++)
        {
            if (msg.Length < 2)
            {
                newMsg = msg;
                break;
            }
            newMsg = msg.Substring(1, 1);
            Debug.Log("游戏聊天：" + msg);
            Debug.Log("游戏聊天1：" + newMsg);
            if (newMsg == i.ToString())
            {
                newMsg = GameChatPanelManager.esaychat[i];
                index = i;
                break;
            }
            else
            {
                newMsg = msg;
            }
        }
        // The bubble goes to the sender's slot. The local gender comes from the account, and a
        // gender that is neither male nor female gives -1, which plays no sound.
        if (chat.dwSendUserID == DataManager.Instance.UserData.userID)
        {
            int userGender = -1;
            if (DataManager.Instance.UserData.gender == GameGender.MAN)
            {
                userGender = GameConstants.GENDER_MANKIND;
            }
            else if (DataManager.Instance.UserData.gender == GameGender.FEMALE)
            {
                userGender = GameConstants.GENDER_FEMALE;
            }
            PlayChatSound(index, userGender);
            GameObject huTip = (GameObject)Resources.Load("Prefabs/XueLiu/Common/UserChat");
            huTip = NGUITools.AddChild(ChatP0, huTip);
            huTip.GetComponent<HuTip>().setLabelInfo(newMsg);
        }
        else if (xGamePlayer != null && chat.dwSendUserID == xGamePlayer.dwUserID)
        {
            PlayChatSound(index, xGamePlayer.cbGender);
            GameObject huTip = (GameObject)Resources.Load("Prefabs/XueLiu/Common/RightUserChat");
            huTip = NGUITools.AddChild(ChatP3, huTip);
            huTip.GetComponent<HuTip>().setLabelInfo(newMsg);
        }
        else if (sGamePlayer != null && chat.dwSendUserID == sGamePlayer.dwUserID)
        {
            PlayChatSound(index, sGamePlayer.cbGender);
            GameObject huTip = (GameObject)Resources.Load("Prefabs/XueLiu/Common/LeftUserChat");
            huTip = NGUITools.AddChild(ChatP1, huTip);
            huTip.GetComponent<HuTip>().setLabelInfo(newMsg);
        }
        else if (dGamePlayer != null && chat.dwSendUserID == dGamePlayer.dwUserID)
        {
            PlayChatSound(index, dGamePlayer.cbGender);
            GameObject huTip = (GameObject)Resources.Load("Prefabs/XueLiu/Common/TopUserChat");
            huTip = NGUITools.AddChild(ChatP2, huTip);
            huTip.GetComponent<HuTip>().setLabelInfo(newMsg);
        }

    }

    void UserTrustee(CMDXueLiu.CMD_S_Trustee Trustee)
    {

    }
    /// <summary>
    /// 破产界面
    /// </summary>
    /// <param name="BankerEvent"></param>
    public void EventOnBankRuptcy(CMD_GP_LowPro_Info BankerEvent)
    {
        // Opens the bankruptcy panel and finds it by its clone name right after, passing the gold,
        // the time and the game type.
        UIManage.Instance.ShowPanel("Prefabs/UI/BankRuptcy");

        GameObject BankRuptcy = GameObject.Find("BankRuptcy(Clone)");
        BankRuptcy.GetComponent<BankRuptcy>().SetLowPInfo(BankerEvent.lGold, BankerEvent.ITime,GameType.XueLiu);
    }

    /// <summary>
    /// Pads the raw bytes to CMD_GR_UserScore.Size before parsing; only the local user's score is
    /// stored.
    /// </summary>
    void EventOnUserScore(Byte[] data)
    {
        data = CmdStruct.PolishingStruct(data, CMD_GR_UserScore.Size);
        CMD_GR_UserScore userScore = new CMD_GR_UserScore();
        userScore.Init(data);
        if (userScore.dwUserID == DataManager.Instance.UserData.userID)
        {
            Debug.Log("玩家分数：" + userScore.UserScore);
            DataManager.Instance.UserData.gameScore = userScore.UserScore.lScore;
        }
    }

    /// <summary>
    /// Head-image downloads finish here and are handed to WaitLoad.
    /// </summary>
    void EventDownLoadFinish(uint userid, string path)
    {
        Debug.Log("加载头像 ：userid = " + userid + "   path : " + path);
        WaitLoad(userid, path);
    }
    /// <summary>
    /// On success a prop flies from the sender's head to the receiver; on failure an alert shows.
    /// </summary>
    void getGiftCallBackEvent(CMD_GF_GiftNotify giftNotify)
    {
        tagPropBoxCell[] prop = DataManager.Instance.UserData.UserPropBox.prop;
        // Only a bSuccess of 1 counts as success; any other value shows the failure alert.
        if (giftNotify.bSuccess == 1)
        {
            if (giftNotify.dwSendUserID == DataManager.Instance.UserData.userID)
            {
                switch (giftNotify.wGiftID)
                {
                    case 1001:
                        Global.RoseCount--;
                        break;
                    case 1002:
                        Global.ThumbCount--;
                        break;
                    case 1003:
                        Global.ShooseCount--;
                        break;
                    case 1004:
                        Global.BombCount--;
                        break;
                    default:
                        break;
                }
            }
            // For gift IDs 1001–1004 sent by the local user, the matching counter dropped above;
            // other IDs leave the counters unchanged.
            GameObject PropItem = (GameObject)Resources.Load("Prefabs/UI/CommonProp/PropItem");

            GamePlayer sendUser = DataManager.Instance.RoomData.GetPlayer(giftNotify.dwSendUserID);
            GamePlayer recvUser = DataManager.Instance.RoomData.GetPlayer(giftNotify.dwRcvUserID);
            GameObject parent = null;
            GameObject parentTo = null;
            Transform sendUserFaceTF = null;

            // Chair 255 means the user is not seated. Unless both ends have a seat here, no prop
            // flies.
            if (sendUser != null && sendUser.wChairID != 255)
            {
                if (sendUser.wChairID == sPlayer)
                {
                    parent = GameObject.Find("Player1");
                    sendUserFaceTF = parent.transform.FindChild("HeadImage");
                }
                else if (sendUser.wChairID == xPlayer)
                {
                    parent = GameObject.Find("Player3");
                    sendUserFaceTF = parent.transform.FindChild("HeadImage");

                }
                else if (sendUser.wChairID == DataManager.Instance.UserData.chairID)
                {
                    parent = GameObject.Find("Player0");
                    sendUserFaceTF = parent.transform.FindChild("HeadImage");
                }
                else if (sendUser.wChairID == dPlayer)
                {
                    parent = GameObject.Find("Player2");
                    sendUserFaceTF = parent.transform.FindChild("HeadImage");
                }
            }

            // The receiver's target is its head image, or the coin label when the local seat
            // receives.
            if (recvUser != null && recvUser.wChairID != 255)
            {
                if (recvUser.wChairID == sPlayer)
                {
                    parentTo = GameObject.Find("Player1/HeadImage");
                }
                else if (recvUser.wChairID == xPlayer)
                {
                    parentTo = GameObject.Find("Player3/HeadImage");
                }
                else if (recvUser.wChairID == DataManager.Instance.UserData.chairID)
                {
                    parentTo = GameObject.Find("Player0/Coin");
                }
                else if (recvUser.wChairID == dPlayer)
                {
                    parentTo = GameObject.Find("Player2/HeadImage");
                }
            }

            // Without both a sender anchor and a receiver target nothing flies.
            if (parent == null || parentTo == null)
            {
                return;
            }
            // Global.TargetPosition is set before the item is created; the item starts at the
            // sender's head image.
            Global.TargetPosition = parentTo.transform.position;
            PropItem = NGUITools.AddChild(parent, PropItem);
            PropItem.transform.position = sendUserFaceTF.transform.position;
            PropItem.GetComponent<PropItem>().setInfo(giftNotify.wGiftID);
        }
        else
        {
            UIManage.Instance.ShowAlert(string.Empty, "对不起道具赠送失败！", true, "确定", null);
        }
    }
    //喇叭
    void BuglePropertyCallBack(CMD_GF_BugleProperty bugle)
    {
        tagPropBoxCell[] prop = DataManager.Instance.UserData.UserPropBox.prop;

        // The own counter drops only when the sender name matches the local username; every bugle
        // is shown as a system message.
        if (Utility.GetPlatfromEncodingString(bugle.szUserName) == DataManager.Instance.UserData.username)
        {
            Global.LaBaCount--;
        }
        string txt = Utility.GetPlatfromEncodingString(bugle.szContext);
        Debug.Log("喇叭内容：" + txt);
        UIManage.Instance.ShowSysMsg(txt);
    }
    /// <summary>
    /// Stores the server's phase. GameScene reads it, so this message decides how the following
    /// scene payload is parsed.
    /// </summary>
    void EventOnGFOption(CMD_GF_Option option)
    {
        Debug.Log("状态码：" + option.bGameStatus);
        mGameStatus = option.bGameStatus;
    }
    /// <summary>
    /// Restores the table after entry or reconnect by parsing the payload for the current phase.
    /// The free phase and unknown phases restore nothing from the payload.
    /// </summary>
    void GameScene(byte[] data)
    {
        switch (mGameStatus)
        {
            case GameConstants.GS_MJ_FREE:
                {
                    CMDXueLiu.CMD_S_StatusFree StatusFree = new CMDXueLiu.CMD_S_StatusFree();
                    break;
                }
            case GameConstants.GS_MJ_PLAY:
                {
                    CMDXueLiu.CMD_S_StatusPlay StatusPlaying = new CMDXueLiu.CMD_S_StatusPlay();
                    StatusPlaying.Init(data);
                    w_CurrentUser = StatusPlaying.wCurrentUser;
                    ConnectAgainGamePlaying(StatusPlaying);

                    break;
                }
            case GameConstants.GS_MJ_PAIDUN:
                {
                    CMDXueLiu.CMD_S_StatusQueDingPaiDun StatusQueDingPaiDong = new CMDXueLiu.CMD_S_StatusQueDingPaiDun();
                    StatusQueDingPaiDong.Init(data);
                    ConnectAgainQueDingPaiDong(StatusQueDingPaiDong);

                    break;
                }
            case GameConstants.GS_MJ_HUANSANZHANG:
                {
                    CMDXueLiu.CMD_S_StatusXuanSanZhang StatusXuanSanZhang = new CMDXueLiu.CMD_S_StatusXuanSanZhang();
                    StatusXuanSanZhang.Init(data);
                    ConnectAgainXuanSanZhang(StatusXuanSanZhang);
                    break;
                }
            case GameConstants.GS_MJ_HUANJIA:
                {
                    CMDXueLiu.CMD_S_StatusQueDingHuanJia StatusHuanJia = new CMDXueLiu.CMD_S_StatusQueDingHuanJia();
                    StatusHuanJia.Init(data);
                    ConnectAgainHuanJia(StatusHuanJia);
                    break;
                }
            default:
                break;
        }

    }
    /// <summary>
    /// Rebuilds a round in progress: seats and banker markers, a win mask if the local player
    /// already won, pending prompts, melds, discards, the other hands, the wall and the own hand,
    /// and then a discard clock on the local turn.
    /// </summary>
    private void ConnectAgainGamePlaying(CMDXueLiu.CMD_S_StatusPlay StatusPlaying)
    {
        btn_Start.SetActive(false);
        btn_ExchangeTableOnTable.SetActive(false);
        ScoreLabel.text = StatusPlaying.lCellScore.ToString();
        w_BankUser = StatusPlaying.wBankerUser;
        w_CurrentUser = StatusPlaying.wCurrentUser;
        m_ActionMask = StatusPlaying.cbActionCard;
        m_ActionCode = StatusPlaying.cbActionMask;
        player = DataManager.Instance.RoomData.GetPlayer(DataManager.Instance.UserData.userID);
        CheckTablePlayer();
        SetCurrentUserInfo();
        if (w_BankUser == sPlayer)
        {
            sPlayerBanker.SetActive(true);
        }
        if (w_BankUser == xPlayer)
        {
            xPlayerBanker.SetActive(true);
        }
        if (w_BankUser == dPlayer)
        {
            dPlayerBanker.SetActive(true);
        }
        if (w_BankUser == DataManager.Instance.GameData.meChairID)
        {
            isBanker = true;
            CurrentPlayerBanker.SetActive(true);
        }
        // A win already recorded for the local player sets isHu, so later draws follow the
        // automatic path, and adds one HuMask if none exists.
        if (StatusPlaying.bHaveHu)
        {
            isHu = true;
            if (GameObject.Find("HuMask(Clone)") == null)
            {
                int MaskWidht = CurrentHandCardPoint.GetComponent<UIWidget>().width;
                float MaskPositionX = CurrentHandCardPoint.transform.position.x;
                float MaskPositionY = CurrentHandCardPoint.transform.position.y;
                GameObject HuMask = null;
                HuMask = (GameObject)Resources.Load("Prefabs/XueLiu/Common/HuMask");
                HuMask = NGUITools.AddChild(GameObject.Find("GameUI"), HuMask);
                HuMask.GetComponent<MaskManager>().setInfo(MaskWidht, MaskPositionX, MaskPositionY);
            }

        }
        // Meld counts are read per chair through the slot chairs, so each slot gets its own
        // chair's data.
        int MyweaveCount = 0;
        int sweaveCount = 0;
        int dweaveCount = 0;
        int Xweavecount = 0;
        MyweaveCount = StatusPlaying.cbWeaveCount[DataManager.Instance.GameData.meChairID];
        sweaveCount = StatusPlaying.cbWeaveCount[sPlayer];
        dweaveCount = StatusPlaying.cbWeaveCount[dPlayer];
        Xweavecount = StatusPlaying.cbWeaveCount[xPlayer];


        CMDXueLiu.CMD_WeaveItem[] MyWeaveItem = new CMDXueLiu.CMD_WeaveItem[4];
        CMDXueLiu.CMD_WeaveItem[] sWeaveItem = new CMDXueLiu.CMD_WeaveItem[4];
        CMDXueLiu.CMD_WeaveItem[] dWeaveItem = new CMDXueLiu.CMD_WeaveItem[4];
        CMDXueLiu.CMD_WeaveItem[] XWeaveItem = new CMDXueLiu.CMD_WeaveItem[4];
        // WeaveItemArray holds four melds per chair back to back: chair 3 uses entries 12–15. Only
        // the first cbWeaveCount of each are drawn.
        for (int i = 0; i < 4; i++)
        {
            dWeaveItem[i] = StatusPlaying.WeaveItemArray[i + dPlayer * 4];
            XWeaveItem[i] = StatusPlaying.WeaveItemArray[i + xPlayer * 4];
            MyWeaveItem[i] = StatusPlaying.WeaveItemArray[i + DataManager.Instance.GameData.meChairID * 4];
            sWeaveItem[i] = StatusPlaying.WeaveItemArray[i + sPlayer * 4];
        }
        int OutCardCount = 0;
        int sOutCardCount = 0;
        int dOutCardCount = 0;
        int XOutCardCount = 0;
        OutCardCount = StatusPlaying.cbDiscardCount[DataManager.Instance.GameData.meChairID];
        sOutCardCount = StatusPlaying.cbDiscardCount[sPlayer];
        dOutCardCount = StatusPlaying.cbDiscardCount[dPlayer];
        XOutCardCount = StatusPlaying.cbDiscardCount[xPlayer];

        int[] Mydata = new int[55];
        int[] sdata = new int[55];
        int[] ddata = new int[55];
        int[] Xdata = new int[55];
        // cbDiscardCard holds 55 entries per chair: chair 2 reads 110–164.
        for (int i = 0; i < 55; i++)
        {
            ddata[i] = StatusPlaying.cbDiscardCard[i + dPlayer * 55];
            Xdata[i] = StatusPlaying.cbDiscardCard[i + xPlayer * 55];
            Mydata[i] = StatusPlaying.cbDiscardCard[i + DataManager.Instance.GameData.meChairID * 55];
            sdata[i] = StatusPlaying.cbDiscardCard[i + sPlayer * 55];
        }
        // Prompts are restored before the melds and discards are drawn.
        UserStatus(StatusPlaying.cbActionMask, StatusPlaying.cbSendCardData);
        addOperateCard(DataManager.Instance.GameData.meChairID, MyWeaveItem, MyweaveCount);
        addOperateCard(sPlayer, sWeaveItem, sweaveCount);
        addOperateCard(dPlayer, dWeaveItem, dweaveCount);
        addOperateCard(xPlayer, XWeaveItem, Xweavecount);
        AddOutCard(dPlayer, dOutCardCount, ddata);
        AddOutCard(xPlayer, XOutCardCount, Xdata);
        AddOutCard(DataManager.Instance.GameData.meChairID, OutCardCount, Mydata);
        AddOutCard(sPlayer, sOutCardCount, sdata);
        addUserHandCards(1, sweaveCount);
        addUserHandCards(2, dweaveCount);
        addUserHandCards(3, Xweavecount);
        // The total discard count, the dice point and the banker slot are passed to
        // PaidunManager.ConnectAgain to redraw the wall.
        int sum = OutCardCount + sOutCardCount + dOutCardCount + XOutCardCount;
        int bankerIndex = 0;
        if (StatusPlaying.wBankerUser == DataManager.Instance.GameData.meChairID)
        {
            bankerIndex = 0;
        }
        else if (StatusPlaying.wBankerUser == sPlayer)
        {
            bankerIndex = 1;
        }
        else if (StatusPlaying.wBankerUser == dPlayer)
        {
            bankerIndex = 2;
        }
        else if (StatusPlaying.wBankerUser == xPlayer)
        {
            bankerIndex = 3;
        }

        // The point is the high byte of wSiceCount, as in QueDingPaiDun.
        int Caido = (((StatusPlaying.wSiceCount >> 8) & 0xFF));
        PaidunManager.Instance.ConnectAgain(Caido, bankerIndex, sum);

        // The own hand is rebuilt from cbCardCount entries and drawn after the other views.
        int[] CardData = new int[StatusPlaying.cbCardCount];
        for (int i = 0; i < CardData.Length; i++)
        {
            CardData[i] = StatusPlaying.cbCardData[i];
        }
        CardGroupManager.Instance.CardIndexArray = CardData;
        CardGroupManager.Instance.UpsetHandCards(CardGroupManager.Instance.CardIndexArray);
        Debug.Log("--断线重连---当前玩家出牌---" + w_CurrentUser);
        // The local turn gets a 10-second clock here, shorter than the 20 s used during live play.
        if (w_CurrentUser == DataManager.Instance.GameData.meChairID)
        {
            SetPlayerTimer(0, 10, AutoDaPai);
            string value = "选择你要出的牌";
            AddHuTip(ChatP0, value);
        }
    }

    /// <summary>
    /// Maps a chair to its slot and draws its first weaveCount melds by centre card and kind. A
    /// chair matching no slot draws nothing, and weaveCount must not exceed the four entries in the
    /// array.
    /// </summary>
    private void addOperateCard(int player, CMDXueLiu.CMD_WeaveItem[] weaveItem, int weaveCount)
    {
        CMDXueLiu.CMD_WeaveItem temp_WeaveItem = new CMDXueLiu.CMD_WeaveItem();
        int playeri = -1;
        if (player == DataManager.Instance.GameData.meChairID)
        {
            playeri = 0;
        }
        else if (player == sPlayer)
        {
            playeri = 1;
        }
        else if (player == dPlayer)
        {
            playeri = 2;
        }
        else if (player == xPlayer)
        {
            playeri = 3;
        }
        if (playeri == 0)
        {
            for (int i = 0; i < weaveCount; i++)
            {
                temp_WeaveItem = weaveItem[i];
                CardGroupManager.Instance.addCurrentOperate(temp_WeaveItem.cbCenterCard, temp_WeaveItem.cbWeaveKind);
            }
        }
        else if (playeri == 1)
        {
            for (int i = 0; i < weaveCount; i++)
            {
                temp_WeaveItem = weaveItem[i];
                CardGroupManager.Instance.addLeftOperate(temp_WeaveItem.cbCenterCard, temp_WeaveItem.cbWeaveKind);
            }
        }
        else if (playeri == 2)
        {
            for (int i = 0; i < weaveCount; i++)
            {
                temp_WeaveItem = weaveItem[i];
                CardGroupManager.Instance.addTopOperate(temp_WeaveItem.cbCenterCard, temp_WeaveItem.cbWeaveKind);
            }
        }
        else if (playeri == 3)
        {
            for (int i = 0; i < weaveCount; i++)
            {
                temp_WeaveItem = weaveItem[i];
                CardGroupManager.Instance.addRightOperate(temp_WeaveItem.cbCenterCard, temp_WeaveItem.cbWeaveKind);
            }
        }

    }
    /// <summary>
    /// Reopens the prompt for the restored action bits and, on another seat's turn, shows its
    /// face-down drawn card.
    /// </summary>
    private void UserStatus(int cardMask, int carddata)
    {

        // The layout order here puts peng+hu before bit 32+hu, unlike SendCards. With no flag set
        // and my turn, my discard timer starts at 10 seconds.
        if ((cardMask & 32) != 0 && (cardMask & GameConstants.WIK_CHI_HU) != 0 && (cardMask & GameConstants.WIK_PENG) != 0)
        {
            GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
            prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
            prefab.GetComponent<Operate>().SetInfo(6);
        }
        else if ((cardMask & GameConstants.WIK_PENG) != 0 && (cardMask & GameConstants.WIK_CHI_HU) != 0)
        {
            GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
            prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
            prefab.GetComponent<Operate>().SetInfo(3);
        }
        else if ((cardMask & 32) != 0 && (cardMask & GameConstants.WIK_CHI_HU) != 0)
        {
            GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
            prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
            prefab.GetComponent<Operate>().SetInfo(5);
        }
        else if ((cardMask & GameConstants.WIK_CHI_HU) != 0)
        {
            GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
            prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
            prefab.GetComponent<Operate>().SetInfo(2);
        }
        else if ((cardMask & 32) != 0 && (cardMask & GameConstants.WIK_PENG) != 0)
        {
            GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
            prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
            prefab.GetComponent<Operate>().SetInfo(1);
        }
        else if ((cardMask & GameConstants.WIK_PENG) != 0)
        {
            GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
            prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
            prefab.GetComponent<Operate>().SetInfo(0);
        }
        else if ((cardMask & 32) != 0)
        {
            GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/OperateNotifyCards");
            prefab = NGUITools.AddChild(GameObject.Find("UI Root"), prefab);
            prefab.GetComponent<Operate>().SetInfo(4);
        }
        else if (w_CurrentUser == DataManager.Instance.GameData.meChairID)
        {
            SetPlayerTimer(0, 10, AutoDaPai); // 出牌时钟
            string value = "选择你要出的牌";
            AddHuTip(ChatP0, value);
        }


        // Only another seat's turn adds a face-down card; the local drawn card is already in the
        // restored hand.
        if (w_CurrentUser == sPlayer)
        {
            CardGroupManager.Instance.AddSendCard(1, -1);
        }
        else if (w_CurrentUser == dPlayer)
        {
            CardGroupManager.Instance.AddSendCard(2, -1);
        }
        else if (w_CurrentUser == xPlayer)
        {
            CardGroupManager.Instance.AddSendCard(3, -1);
        }
    }

    /// <summary>
    /// Replays one chair's discards. Local discards are laid out here, six per row, from the number
    /// already on the board; other chairs go through CardGroupManager.AddOutCard.
    /// </summary>
    private void AddOutCard(int chairID, int cardCount, int[] carddata)
    {
        int[] outCardData = new int[cardCount];
        float offsetX = 0f;
        float offsetY = 0f;
        if (chairID == DataManager.Instance.GameData.meChairID)
        {
            GameObject CardOutPokew = CardGroupManager.Instance.MyOutCardPoint;
            for (int i = 0; i < cardCount; i++)
            {
                outCardData[i] = carddata[i];
                int cardCountw = CardOutPokew.transform.childCount;
                // With 8 local discards placed, the next goes in row 1, column 2, at
                // (2·P0_Del_Out_W, −P0_Del_Out_H); from 12 on the row stays 1 and the column keeps
                // growing.
                int row = cardCountw >= 6 ? 1 : 0;
                int col = cardCountw - row * 6;
                offsetX = col * XueLiuGlobal.P0_Del_Out_W;
                offsetY = -row * XueLiuGlobal.P0_Del_Out_H;
                // Each replayed local discard also lowers that card's remaining count in
                // CardCountList.
                int count = CardGroupManager.Instance.CardCountList[outCardData[i]];
                CardGroupManager.Instance.CardCountList[outCardData[i]] = count - 1;
                CardGroupManager.Instance.AddMyOutCard(CardOutPokew, offsetX, offsetY, outCardData[i]);

            }
        }
        else
        {
            for (int i = 0; i < cardCount; i++)
            {
                outCardData[i] = carddata[i];
                CardGroupManager.Instance.AddOutCard(chairID, outCardData[i]);

            }
        }

    }

    /// <summary>
    /// Other seats get 13 face-down cards without melds; otherwise MAX_COUNT − 1 minus three per
    /// meld.
    /// </summary>
    private void addUserHandCards(int player, int weaveCount)
    {
        if (weaveCount == 0)
        {
            CardGroupManager.Instance.AddUserHandCard(player, 13);
        }
        else
        {
            CardGroupManager.Instance.AddUserHandCard(player, (GameConstants.MAX_COUNT - 1) - 3 * weaveCount);
        }
    }

    /// <summary>
    /// Same dice and wall setup as QueDingPaiDun, plus restoring seats, banker markers and the dice
    /// animation.
    /// </summary>
    private void ConnectAgainQueDingPaiDong(CMDXueLiu.CMD_S_StatusQueDingPaiDun StatusQueDingPaiDong)
    {
        Debug.Log("断线重连--确定牌蹲：" + StatusQueDingPaiDong.wBankerUser);
        SetGameStatus(GameConstants.GS_MJ_PAIDUN);
        btn_Start.SetActive(false);
        btn_ExchangeTableOnTable.SetActive(false);
        CheckTablePlayer();
        SetCurrentUserInfo();
        int Point = (((StatusQueDingPaiDong.wSiceCount >> 8) & 0xFF));
        CleraChatTip(0);
        CleraChatTip(1);
        CleraChatTip(2);
        CleraChatTip(3);
        int BankerDirection = 0;
        w_BankUser = StatusQueDingPaiDong.wBankerUser;
        // Local copy of the static chairMap; w_BankUser must be 0–3.
        int[,] chairMap = new int[,] { { 3, 2, 1 }, { 0, 3, 2 }, { 1, 0, 3 }, { 2, 1, 0 } };
        
        if (Point == 1 || Point == 3 || Point == 5)
        {
            BankerDirection = chairMap[w_BankUser, 1];
        }
        if (Point == 2 || Point == 6)
        {
            BankerDirection = chairMap[w_BankUser, 0];
        }
        if (Point == 4)
        {
            BankerDirection = chairMap[w_BankUser, 2];
        }
        PaidunManager.Instance.SetInfo(Point, BankerDirection);
        if (w_BankUser == DataManager.Instance.GameData.meChairID)
        {
            isBanker = true;
            CurrentPlayerBanker.SetActive(true);
        }
        if (w_BankUser == sPlayer)
        {
            sPlayerBanker.SetActive(true);
        }
        if (w_BankUser == xPlayer)
        {
            xPlayerBanker.SetActive(true);
        }
        if (w_BankUser == dPlayer)
        {
            dPlayerBanker.SetActive(true);
        }

        GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Animation/DiceAnima");
        prefab = NGUITools.AddChild(GameObject.Find("UI Root/GameUI/ClockManage"), prefab);
        if (SaiZiAnima.Instance != null)
        {
            SaiZiAnima.Instance.point = Point;
        }
        StartCoroutine(Utility.Wait(StatusQueDingPaiDong.cbQueDingPaiDunTime - 2f, StopSaizi)); //判断骰子 简单判断
    }
    /// <summary>
    /// Restores the choosing phase: the wall with zero cards taken, banker markers, the own hand,
    /// face-down cards for the other seats, and a fresh 15-second auto-pick clock.
    /// </summary>
    private void ConnectAgainXuanSanZhang(CMDXueLiu.CMD_S_StatusXuanSanZhang StatusXuanSanZhang)
    {
        Debug.Log("断线重连--换三张：" + StatusXuanSanZhang.cbCardCount);
        btn_Start.SetActive(false);
        btn_ExchangeTableOnTable.SetActive(false);
        SetGameStatus(GameConstants.GS_MJ_HUANSANZHANG);
        w_BankUser = StatusXuanSanZhang.wBankerUser;
        w_CurrentUser = StatusXuanSanZhang.wCurrentUser;
        CheckTablePlayer();
        SetCurrentUserInfo();
        int bankerUser = 0;
        if (StatusXuanSanZhang.wBankerUser == DataManager.Instance.GameData.meChairID)
        {
            bankerUser = 0;
        }
        else if (StatusXuanSanZhang.wBankerUser == sPlayer)
        {
            bankerUser = 1;
        }
        else if (StatusXuanSanZhang.wBankerUser == dPlayer)
        {
            bankerUser = 2;
        }
        else if (StatusXuanSanZhang.wBankerUser == xPlayer)
        {
            bankerUser = 3;
        }
        int Caido = (((StatusXuanSanZhang.wSiceCount >> 8) & 0xFF));
        PaidunManager.Instance.ConnectAgain(Caido, bankerUser, 0);
        if (w_BankUser == DataManager.Instance.GameData.meChairID)
        {
            isBanker = true;
            CurrentPlayerBanker.SetActive(true);
        }
        if (w_BankUser == sPlayer)
        {
            sPlayerBanker.SetActive(true);
        }
        if (w_BankUser == xPlayer)
        {
            xPlayerBanker.SetActive(true);
        }
        if (w_BankUser == dPlayer)
        {
            dPlayerBanker.SetActive(true);
        }

        CardGroupManager.Instance.CardCount = StatusXuanSanZhang.cbCardCount;
        int[] CardData = new int[StatusXuanSanZhang.cbCardCount];
        for (int i = 0; i < StatusXuanSanZhang.cbCardCount; i++)
        {
            CardData[i] = StatusXuanSanZhang.cbCardData[i];
        }
        CardGroupManager.Instance.CardIndexArray = CardData;
        CardGroupManager.Instance.UpsetHandCards(CardGroupManager.Instance.CardIndexArray);

        // Every other seat first gets 13 cards, and the banker's seat then gets 14.
        CardGroupManager.Instance.AddUserHandCard(1, 13);
        CardGroupManager.Instance.AddUserHandCard(2, 13);
        CardGroupManager.Instance.AddUserHandCard(3, 13);
        if (StatusXuanSanZhang.wBankerUser == sPlayer)
        {
            CardGroupManager.Instance.AddUserHandCard(1, 14);
        }
        if (StatusXuanSanZhang.wBankerUser == dPlayer)
        {
            CardGroupManager.Instance.AddUserHandCard(2, 14);
        }
        if (StatusXuanSanZhang.wBankerUser == xPlayer)
        {
            CardGroupManager.Instance.AddUserHandCard(3, 14);
        }
        SetPlayerTimer(0, 15, AutoHuanSanZhangCard);  // 换三张时钟	
    }

    /// <summary>
    /// Restores the exchange phase: seats, wall, hands, all four exchange animations, the dice and
    /// the direction animation for the point. It then removes Exchange3CardData's three cards from
    /// the hand, as EventQueDingHuangjia does.
    /// </summary>
    private void ConnectAgainHuanJia(CMDXueLiu.CMD_S_StatusQueDingHuanJia StatusHuanJia)
    {
        Debug.Log("断线重连-确定换家：" + StatusHuanJia.cbCardData);
        SetGameStatus(GameConstants.GS_MJ_HUANJIA);
        btn_Start.SetActive(false);
        btn_ExchangeTableOnTable.SetActive(false);
        w_BankUser = StatusHuanJia.wBankerUser;
        w_CurrentUser = StatusHuanJia.wCurrentUser;
        int Point = (((StatusHuanJia.wSiceCount >> 8) & 0xFF));
        CheckTablePlayer();
        SetCurrentUserInfo();
        if (w_BankUser == DataManager.Instance.GameData.meChairID)
        {
            isBanker = true;
            CurrentPlayerBanker.SetActive(true);
        }
        if (w_BankUser == sPlayer)
        {
            sPlayerBanker.SetActive(true);
        }
        if (w_BankUser == xPlayer)
        {
            xPlayerBanker.SetActive(true);
        }
        if (w_BankUser == dPlayer)
        {
            dPlayerBanker.SetActive(true);
        }

        int Player = 0;
        if (StatusHuanJia.wBankerUser == DataManager.Instance.GameData.meChairID)
        {
            Player = 0;
        }
        else if (StatusHuanJia.wBankerUser == sPlayer)
        {
            Player = 1;
        }
        else if (StatusHuanJia.wBankerUser == dPlayer)
        {
            Player = 2;
        }
        else if (StatusHuanJia.wBankerUser == xPlayer)
        {
            Player = 3;
        }
        PaidunManager.Instance.ConnectAgain(Point, Player, 0);

        CardGroupManager.Instance.CardCount = StatusHuanJia.cbCardCount;
        int[] CardData = new int[StatusHuanJia.cbCardCount];
        for (int i = 0; i < StatusHuanJia.cbCardCount; i++)
        {
            CardData[i] = StatusHuanJia.cbCardData[i];
        }
        CardGroupManager.Instance.CardIndexArray = CardData;
        CardGroupManager.Instance.UpsetHandCards(CardGroupManager.Instance.CardIndexArray);
        CardGroupManager.Instance.AddUserHandCard(1, 13);
        CardGroupManager.Instance.AddUserHandCard(2, 13);
        CardGroupManager.Instance.AddUserHandCard(3, 13);
        if (StatusHuanJia.wBankerUser == sPlayer)
        {
            CardGroupManager.Instance.AddUserHandCard(1, 14);
        }
        if (StatusHuanJia.wBankerUser == dPlayer)
        {
            CardGroupManager.Instance.AddUserHandCard(2, 14);
        }
        if (StatusHuanJia.wBankerUser == xPlayer)
        {
            CardGroupManager.Instance.AddUserHandCard(3, 14);
        }
        // All four handover animations load in slots 0, 2, 3 and 1, since every seat has already
        // given its cards.
        HuanSanZhang.SetActive(true);
        if (HuanSanZhangAnimation.Instance != null)
        {
            HuanSanZhangAnimation.Instance.Load3Card(0);
        }
        if (HuanSanZhangAnimation.Instance != null)
        {
            HuanSanZhangAnimation.Instance.Load3Card(2);
        }
        if (HuanSanZhangAnimation.Instance != null)
        {
            HuanSanZhangAnimation.Instance.Load3Card(3);
        }
        if (HuanSanZhangAnimation.Instance != null)
        {
            HuanSanZhangAnimation.Instance.Load3Card(1);
        }
        GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Animation/DiceAnima");
        prefab = NGUITools.AddChild(GameObject.Find("UI Root/GameUI/ClockManage"), prefab);
        if (SaiZiAnima.Instance != null)
        {
            SaiZiAnima.Instance.point = Point;
        }
        StartCoroutine(Utility.Wait(StatusHuanJia.cbQueDingHuanJiaTime - 2f,StopSaizi)); //判断骰子 简单判断
        // Same point-to-direction mapping as EventQueDingHuangjia: 1–2 give 0, 5–6 give 1, 3–4
        // give 2.
        if (Point == 1 || Point == 2)
        {
            if (HuanSanZhangAnimation.Instance != null)
            {
                HuanSanZhangAnimation.Instance.ShowC3Anima(0);
            }
        }
        else if (Point == 5 || Point == 6)
        {
            if (HuanSanZhangAnimation.Instance != null)
            {
                HuanSanZhangAnimation.Instance.ShowC3Anima(1);
            }
            
        }
        else if (Point == 3 || Point == 4)
        {
            if (HuanSanZhangAnimation.Instance != null)
            {
                HuanSanZhangAnimation.Instance.ShowC3Anima(2);
                
            }
            
        }
        int[] newCards = new int[3];
        for (int i = 0; i < 3; i++)
        {
            newCards[i] = CardGroupManager.Instance.Exchange3CardData[i];
        }
        CardGroupManager.Instance.CardIndexArray = xueliuLogic.DeleteArr(newCards, CardGroupManager.Instance.CardIndexArray);
        CardGroupManager.Instance.UpsetHandCards(CardGroupManager.Instance.CardIndexArray);
    }

    /// <summary>
    /// Applies a finished download to the matching head image: the local user's own panel,
    /// otherwise slot 1–3; downloads for other users are ignored.
    /// </summary>
    void WaitLoad(uint userid, string path)
    {
        GameObject HeadImage = null;
        if (userid == DataManager.Instance.UserData.userID)
        {
            HeadImage = this.HeadImage;
        }
        else if (sGamePlayer != null && userid == sGamePlayer.dwUserID)
        {
            HeadImage = GameObject.Find("Player1/HeadImage");
        }
        else if (dGamePlayer != null && userid == dGamePlayer.dwUserID)
        {
            HeadImage = GameObject.Find("Player2/HeadImage");
        }
        else if (xGamePlayer != null && userid == xGamePlayer.dwUserID)
        {
            HeadImage = GameObject.Find("Player3/HeadImage");
        }
        if (HeadImage == null)
        {
            return;
        }
        StartCoroutine(DownLoadManager.Instance.WaitLoad(path, HeadImage));
    }

    /// <summary>
    /// Runs GotoFreeRoom as a coroutine so its one-second wait does not block the caller.
    /// </summary>
    public void IGotoFreeRoom()
    {
        StartCoroutine(GotoFreeRoom());
    }

    /// <summary>
    /// One second later the player leaves the table for the free-room server. With no free-room
    /// server, the player stays put with an alert.
    /// </summary>
    private IEnumerator GotoFreeRoom()
    {
        yield return new WaitForSeconds(1f);
        tagGameServer server = RoomManager.Instance.FreeRoomServer;
        if (server == null)
        {
            UIManage.Instance.ShowAlert(string.Empty, "抱歉,现在没有开启免费场!", true, "确定", null);
        }
        else
        {
            // Leaves the game, sets the scene flags and starts loading, then swaps the socket to
            // the free-room server and sends the login data there.
            SendleftGame();
            Global.isGotoFreeRoom = true;
            Global.loadSceneName = "Main";
            Application.LoadLevel("Loading");
            SocketManage.Instance.CloseSoket();
            Global.currentGameType = GameType.XueLiu;
            SocketManage.Instance.Connect(Utility.Int2IP((int)server.dwServerAddr), server.wServerPort);
            SocketManage.Instance.SendData((ushort)201, (ushort)102, RoomManager.Instance.LoginGameServerData(501), true);
        }
    }
    /// <summary>
    /// Ends the dice animation; SaiZiAnima.Instance must still exist when the wait ends.
    /// </summary>
    void StopSaizi()
    {
        SaiZiAnima.Instance.SetInfo();
    }
    /// <summary>
    /// Post-win discard of the card just drawn, invoked by name 2 s after the draw.
    /// </summary>
    void HuCardOut()
    {
        CardGroupManager.Instance.ClearSendCard(0);
        Instance.SendOutCard(SendCardData);
        // CancelInvoke clears any other pending call of the same name.
        base.CancelInvoke("HuCardOut");
    }
    /// <summary>
    /// Claims hu with the stored action card after closing any open prompt.
    /// </summary>
    void HuCard()
    {
        if (Operate.Instance != null)
        {
            Operate.Instance.HideSelf();
        }
        SendUtils.SendOpreate(GameConstants.WIK_CHI_HU,m_ActionMask);
        base.CancelInvoke("HuCard");
    }
    /// <summary>
    /// 退出游戏
    /// </summary>
    public void Reback()
    {
        // Full exit: closes the socket, flags the room exit and loads Main through the Loading
        // scene.
        SocketManage.Instance.CloseSoket();
        Global.isExitRoom = true;
        Global.loadSceneName = "Main";
        Application.LoadLevel("Loading");
    }

    /// <summary>
    /// Returns to Main without closing the socket or sending anything.
    /// </summary>
    void ExitGame(GameObject go)
    {
        Global.loadSceneName = "Main";
        Application.LoadLevel("Loading");
    }

    public void SendleftGame()
    {
        SendUtils.SendLeftGame();
    }

    /// <summary>
    /// The exit was confirmed. After a ready timeout the table is left at once; when connected only
    /// the leave request is sent, and TableUserStatus returns to Main once the stand-up status
    /// arrives.
    /// </summary>
    void LeftGame(GameObject go)
    {
        if (IsTimeOut)
        {
            Reback();
            return;
        }
        if (SocketManage.Instance.GetConnected())
        {
            SendleftGame();
        }
        else
        {
            // When disconnected, the table is left only if the phase is 0; otherwise the player
            // stays.
            if (mGameStatus == 0)
            {
                Reback();
            }
        }
    }
    /// <summary>
    /// 显示玩家动作
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="Tip"></param>
    public void AddHuTip(GameObject parent, string Tip)
    {
        // Adds a text bubble under the given anchor; earlier bubbles there are not cleared.
        GameObject huTip = (GameObject)Resources.Load("Prefabs/XueLiu/Common/HuTip");
        huTip = NGUITools.AddChild(parent, huTip);
        huTip.GetComponent<HuTip>().setLabelInfo(Tip);

    }



    /// <summary>
    /// 玩家出牌
    /// </summary>
    /// <param name="OutCardData"></param>
    public void SendOutCard(byte OutCardData)
    {
        // Sends the discard and sets XueLiuGlobal.OutCardContral to true 1.5 s later.
        Debug.Log("出牌之前的牌值：" + OutCardData);
        StartCoroutine(Utility.Wait(1.5f,UpsetOutCardContral));

        SendUtils.SendOutCard(OutCardData);
        // Before a win, one Exchange3Mask overlay is added and stays until the next own draw
        // removes it.
        if (!isHu)
        {
            if (GameObject.Find("Exchange3Mask(Clone)") == null)
            {
                GameObject obj = (GameObject)Resources.Load("Prefabs/XueLiu/Common/Exchange3Mask");
                obj = NGUITools.AddChild(GameObject.Find("UI Root"), obj);
            }
        }
    }

    void UpsetOutCardContral()
    {
        XueLiuGlobal.OutCardContral = true;
    }


    /// <summary>
    /// 玩家托管出牌
    /// </summary>
    public void UserTrusteeOutCard()
    {
        // Only in the play phase; discards the last hand entry like AutoDaPai, but leaves clocks
        // and prompts alone.
        if (mGameStatus == GameConstants.GS_MJ_PLAY)
        {
            Debug.Log("掉线托管出牌：");
            byte data = (byte)CardGroupManager.Instance.CardIndexArray[CardGroupManager.Instance.CardIndexArray.Length - 1];

            SendOutCard(data);
        }

    }

    /// <summary>
    /// 清楚回合数据
    /// </summary>
    public void ClearData()
    {
        SetPlayerTimer(1, 20, Instance.ReadyOutTime);  //添加 准备倒计时				
        // Resets the round's visuals: exchange tiles face down, exchange cards hidden, win and
        // banker flags cleared, all four clocks stopped, the last banker's marker hidden, and
        // masks and the ting button removed.
        BottomCards[0].GetComponent<UISprite>().spriteName = "tile_front_back";
        BottomCards[1].GetComponent<UISprite>().spriteName = "tile_front_back";
        BottomCards[2].GetComponent<UISprite>().spriteName = "tile_front_back";

        bottom_card0.SetActive(false);
        bottom_card1.SetActive(false);
        bottom_card2.SetActive(false);
        Instance.isHu = false;
        Instance.isBanker = false;
        Instance.StopTimer(0);
        Instance.StopTimer(1);
        Instance.StopTimer(2);
        Instance.StopTimer(3);

        // Uses the banker stored for the finished round, so this must run before a new banker is
        // stored.
        if (w_BankUser == sPlayer)
        {
            sPlayerBanker.SetActive(false);
        }
        if (w_BankUser == xPlayer)
        {
            xPlayerBanker.SetActive(false);
        }
        if (w_BankUser == dPlayer)
        {
            dPlayerBanker.SetActive(false);
        }
        if (w_BankUser == DataManager.Instance.GameData.meChairID)
        {
            CurrentPlayerBanker.SetActive(false);
        }
        if (GameObject.Find("HuMask(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("HuMask(Clone)"));
        }
        if (GameObject.Find("HuaZhuAnim(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("HuaZhuAnim(Clone)"));
        }
        if (GameObject.Find("btn_TingCard") != null)
        {
            GameObject.Find("btn_TingCard").SetActive(false);
        }
        if (GameObject.Find("Exchange3Mask(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("Exchange3Mask(Clone)"));
        }
            
    }

    /// <summary>
    /// Clears the slot first so only one tip shows there. Slots 0–2 pick their anchors and any
    /// other value ChatP3; only ReadyTip creates a bubble.
    /// </summary>
    void AddChatTip(int player, ChatTip tip)
    {
        GameObject parent = null;
        if (player == 0)
        {
           
            CleraChatTip(0);
            parent = ChatP0;
        }
        else if (player == 1)
        {
            CleraChatTip(1);
            parent = ChatP1;
        }
        else if (player == 2)
        {
            CleraChatTip(2);
            parent = ChatP2;
        }
        else
        {
            CleraChatTip(3);
            parent = ChatP3;
        }
        switch (tip)
        {
            case ChatTip.ReadyTip:
                {
                    GameObject prefab = (GameObject)Resources.Load("Prefabs/XueLiu/Common/ReadyPrefabs");
                    prefab = NGUITools.AddChild(parent, prefab);
                    prefab.GetComponent<ChatTipManager>().setInfo(string.Empty, "准备");
                    break;
                }
            default:
                break;
        }
    }
    /// <summary>
    /// Destroys every child of a slot's anchor; values outside 0–3 do nothing.
    /// </summary>
    void CleraChatTip(int Player)
    {
        if (Player == 0)
        {
            while (ChatP0.transform.childCount != 0)
            {
                NGUITools.Destroy(ChatP0.transform.GetChild(0));
            }
        }
        else if (Player == 1)
        {
            while (ChatP1.transform.childCount != 0)
            {
                NGUITools.Destroy(ChatP1.transform.GetChild(0));
            }
        }
        else if (Player == 2)
        {
            while (ChatP2.transform.childCount != 0)
            {
                NGUITools.Destroy(ChatP2.transform.GetChild(0));
            }
        }
        else if (Player == 3)
        {
            while (ChatP3.transform.childCount != 0)
            {
                NGUITools.Destroy(ChatP3.transform.GetChild(0));
            }
        }

    }
    /// <summary>
    /// 点炮玩家的牌值列删除
    /// </summary>
    /// <param name="wProvideUser"></param>
    private void isleftCards(ushort wProvideUser, ushort wOperateUser)
    {
        // Removes the providing chair's newest discard (last child) when another chair took it;
        // that anchor must hold at least one child.
        if (wProvideUser == DataManager.Instance.GameData.meChairID)
        {
            if (wOperateUser != wProvideUser)
            {
                GameObject Point = CardGroupManager.Instance.MyOutCardPoint;
                NGUITools.Destroy(Point.transform.GetChild(Point.transform.childCount - 1));
            }
        }
        else if (wProvideUser == xPlayer)
        {
            if (wOperateUser != wProvideUser)
            {
                GameObject Point = CardGroupManager.Instance.RightOutCardPoint;
                NGUITools.Destroy(Point.transform.GetChild(Point.transform.childCount - 1));
            }
        }
        else if (wProvideUser == dPlayer)
        {
            if (wOperateUser != wProvideUser)
            {
                GameObject Point = CardGroupManager.Instance.TopOutCardPoint;
                NGUITools.Destroy(Point.transform.GetChild(Point.transform.childCount - 1));
            }
        }
        else if (wProvideUser == sPlayer)
        {
            if (wOperateUser != wProvideUser)
            {
                GameObject Point = CardGroupManager.Instance.LeftOutCardPoint;
                NGUITools.Destroy(Point.transform.GetChild(Point.transform.childCount - 1));
            }
        }
    }

    /// <summary>
    /// Picks the stored gender for the chair's slot; a chair matching none falls back to slot 0 and
    /// the local Sex.
    /// </summary>
    public void PlayOutCardSound(int CardData, int ChairID)
    {
        int Player = 0;

        if (ChairID == DataManager.Instance.GameData.meChairID)
        {
            Player = 0;
        }
        else if (ChairID == sPlayer)
        {
            Player = 1;
        }
        else if (ChairID == dPlayer)
        {
            Player = 2;
        }
        else if (ChairID == xPlayer)
        {
            Player = 3;
        }

        if (Player == 0)
        {
            OutCardSound(CardData, Sex);
        }
        else if (Player == 1)
        {
            OutCardSound(CardData, sSex);
        }
        else if (Player == 2)
        {
            OutCardSound(CardData, dSex);
        }
        else if (Player == 3)
        {
            OutCardSound(CardData, xSex);
        }
    }
    /// <summary>
    /// Gender 0 uses the male folder and any other value the female one; the file is the card
    /// value, so card 17 plays "XueLiuSound/xueSound/Man/17".
    /// </summary>
    void OutCardSound(int CardData, int Sex)
    {
        if (Sex == 0)
        {
            SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/Man/" + CardData.ToString());
        }
        else
        {
            SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/Women/" + CardData.ToString());
        }
    }
    /// <summary>
    /// Maps the chair to its slot's stored gender, with slot 0 as the fallback.
    /// </summary>
    public void PlayOperateCardSound(int CardMask, int ChairID, int ProvideUser)
    {
        int Player = 0;
        if (ChairID == DataManager.Instance.GameData.meChairID)
        {
            Player = 0;
        }
        else if (ChairID == sPlayer)
        {
            Player = 1;
        }
        else if (ChairID == dPlayer)
        {
            Player = 2;
        }
        else if (ChairID == xPlayer)
        {
            Player = 3;
        }

        if (Player == 0)
        {
            OperateCardSound(CardMask, Sex, ChairID, ProvideUser);
        }
        else if (Player == 1)
        {
            OperateCardSound(CardMask, sSex, ChairID, ProvideUser);
        }
        else if (Player == 2)
        {
            OperateCardSound(CardMask, dSex, ChairID, ProvideUser);
        }
        else if (Player == 3)
        {
            OperateCardSound(CardMask, xSex, ChairID, ProvideUser);
        }
    }
    /// <summary>
    /// Only a mask exactly equal to WIK_PENG or to 32 plays a voice, so a combination of bits plays
    /// nothing.
    /// </summary>
    private void OperateCardSound(int CardMask, int sex, int operateuser, int provideruser)
    {
        if (sex == 0)
        {
            if (CardMask == GameConstants.WIK_PENG)
            {
                SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/Man/peng-2-1");
            }
            else if (CardMask == 32)
            {
                // With bit 32, an operator equal to the provider picks the anggang or angang file,
                // and any other provider the gang file.
                if (operateuser == provideruser)
                {
                    SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/Man/anggang-2-1");
                }
                else
                {
                    SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/Man/gang-2-1");
                }
            }
        }
        else
        {
            if (CardMask == GameConstants.WIK_PENG)
            {
                SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/Women/peng-1-1");
            }
            else if (CardMask == 32)
            {
                if (operateuser == provideruser)
                {
                    SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/Women/angang-1-1");
                }
                else
                {
                    SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/Women/gang-1-1");
                }
            }
        }
    }
    /// <summary>
    /// The voice follows the winner's gender; a chair matching no slot uses slot 0's.
    /// </summary>
    public void PlayFangPaoSound(int OperateUser, int ProviderUser)
    {
        int Player = 0;
        if (OperateUser == DataManager.Instance.GameData.meChairID)
        {
            Player = 0;
        }
        else if (OperateUser == sPlayer)
        {
            Player = 1;
        }
        else if (OperateUser == dPlayer)
        {
            Player = 2;
        }
        else if (OperateUser == xPlayer)
        {
            Player = 3;
        }

        if (Player == 0)
        {
            FangPaoSound(Sex, ProviderUser, OperateUser);
        }
        else if (Player == 1)
        {
            FangPaoSound(sSex, ProviderUser, OperateUser);
        }
        else if (Player == 2)
        {
            FangPaoSound(dSex, ProviderUser, OperateUser);
        }
        else if (Player == 3)
        {
            FangPaoSound(xSex, ProviderUser, OperateUser);
        }
    }
    /// <summary>
    /// A self-draw plays zimo; a win on a card the local chair provided to another winner plays
    /// fangchong; any other win plays hu. Genders other than the two constants play nothing.
    /// </summary>
    void FangPaoSound(int sex, int ProviderUser, int OperateUser)
    {
        if (ProviderUser == OperateUser)
        {
            if (sex == GameConstants.GENDER_MANKIND)
            {
                SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/Man/zimo-2-1");
            }
            else if (sex == GameConstants.GENDER_FEMALE)
            {
                SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/Women/zimo-1-1");
            }
        }
        else if (OperateUser != DataManager.Instance.GameData.meChairID && ProviderUser == DataManager.Instance.GameData.meChairID)
        {
            if (sex == GameConstants.GENDER_MANKIND)
            {
                SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/Man/fangchong-2-1");
            }
            else if (sex == GameConstants.GENDER_FEMALE)
            {
                SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/Women/fangchong-1-1");
            }
        }
        else
        {
            if (sex == GameConstants.GENDER_MANKIND)
            {
                SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/Man/hu-2-1");
            }
            else if (sex == GameConstants.GENDER_FEMALE)
            {
                SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/Women/hu-1-1");
            }
        }
    }
    /// <summary>
    /// One-shot sound effects, each played through SoundManager by its resource path.
    /// </summary>
    public void SendCardSound()
    {
        SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/SEND_CARD");
    }
    private void GameStartSound()
    {
        SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/GAME_START");

    }
    private void GameEndSound()
    {
        SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/GAME_END");
    }
    private void PlayDisSound()
    {
        SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/dice");
    }
    public void bgOutCardSound()
    {
        SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/OUT_CARD");
    }
    private void PlayWarnSound()
    {
        SoundManager.Instance.PlayEfSound("XueLiuSound/xueSound/GAME_WARN");
    }
    /// <summary>
    /// An index of -1 means no quick phrase. Gender 0 plays "Chat/m" and gender 1 "Chat/f" plus the
    /// number, so phrase 3 from a female player plays "Chat/f3"; other genders play nothing.
    /// </summary>
    private void PlayChatSound(int number, int gender)
    {
        if (number == -1)
        {
            return;
        }
        if (gender == 0)
        {
            SoundManager.Instance.PlayEfSound("Chat/m" + number);
        }
        else if (gender == 1)
        {
            SoundManager.Instance.PlayEfSound("Chat/f" + number);
        }
    }
}
