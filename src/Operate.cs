/*
 * Drives the action prompt for the local player. SetInfo turns on a set of buttons for a given
 * type. Each click sends an operation code with a tile value through SendUtils.SendOpreate,
 * reading m_ActionMask from xueliuManager if present, otherwise from xueliuMatchManager, and then
 * removes the prompt. The gang handler also records the chosen tile in
 * CardGroupManager.lastGangCardIndex.
 */
using UnityEngine;

public class Operate : MonoBehaviour
{

    public GameObject btn_Gang;

    public GameObject btn_Peng;

    public GameObject btn_HU;

    public GameObject btn_QI;

    public static Operate _instance;

    public int Type;

    public static Operate Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // Only the first instance is stored; later prompts leave Instance pointing at it.
        if (_instance == null)
        {
            _instance = this;
        }
    }
    // Use this for initialization
    void Start()
    {
        if (btn_Gang != null)
            UIEventListener.Get(btn_Gang).onClick = GangEvent;

        if (btn_Peng != null)
            UIEventListener.Get(btn_Peng).onClick = PengEvent;

        if (btn_HU != null)
            UIEventListener.Get(btn_HU).onClick = HUEvent;

        if (btn_QI != null)
            UIEventListener.Get(btn_QI).onClick = QIEvent;
    }

    /// <summary>
    /// Picks the tile sent with code 32 in priority order. If CardIndexArray holds m_ActionMask
    /// exactly four times, that value is sent; otherwise FindGangIndex when it is not -1; otherwise
    /// RepeatFindGangIndex when it is not -2; otherwise m_ActionMask. e.g. three matching entries
    /// skip the first case and fall through to the index searches.
    /// </summary>
    void GangEvent(GameObject btn)
    {
        int number = 0;
        for (int i = 0; i < CardGroupManager.Instance.CardIndexArray.Length; i++)
        {
            if (xueliuManager.Instance != null)
            {
                if (CardGroupManager.Instance.CardIndexArray[i] == xueliuManager.Instance.m_ActionMask)
                {
                    number++;
                }
            }
            else if (xueliuMatchManager.Instance != null)
            {
                if (CardGroupManager.Instance.CardIndexArray[i] == xueliuMatchManager.Instance.m_ActionMask)
                {
                    number++;
                }
            }
        }


        if (number == 4)
        {
            if (xueliuManager.Instance != null)
            {
                SendUtils.SendOpreate(32, xueliuManager.Instance.m_ActionMask);
                CardGroupManager.Instance.lastGangCardIndex = xueliuManager.Instance.m_ActionMask;
                Debug.Log("自摸杠牌0:" + xueliuManager.Instance.m_ActionMask);
            }
            else if (xueliuMatchManager.Instance != null)
            {
                SendUtils.SendOpreate(32, xueliuMatchManager.Instance.m_ActionMask);
                CardGroupManager.Instance.lastGangCardIndex = xueliuMatchManager.Instance.m_ActionMask;
                Debug.Log("比赛杠牌0:" + xueliuMatchManager.Instance.m_ActionMask);
            }
        }
        else if (CardGroupManager.Instance.FindGangIndex() != -1)
        {
            int index = CardGroupManager.Instance.FindGangIndex();
            if (index != -1)
            {
                // The index is cast to byte for sending, so only its low 8 bits go out, while
                // lastGangCardIndex keeps the full int.
                SendUtils.SendOpreate(32, (byte)index);
                CardGroupManager.Instance.lastGangCardIndex = index;
                Debug.Log("起手杠牌1:" + index);
            }
        }

        else if (CardGroupManager.Instance.RepeatFindGangIndex() != -2)                //补杠
        {
            // RepeatFindGangIndex uses -2, not -1, as its no-result value.
            int index = CardGroupManager.Instance.RepeatFindGangIndex();
            SendUtils.SendOpreate(32, (byte)index);
            CardGroupManager.Instance.lastGangCardIndex = index;
            Debug.Log("补杠：" + index);
        }
        else
        {
            if (xueliuManager.Instance != null)
            {
                SendUtils.SendOpreate(32, xueliuManager.Instance.m_ActionMask);
                CardGroupManager.Instance.lastGangCardIndex = xueliuManager.Instance.m_ActionMask;
                Debug.Log("别的玩家提供杠牌2:" + xueliuManager.Instance.m_ActionMask);
            }
            else if (xueliuMatchManager.Instance != null)
            {
                SendUtils.SendOpreate(32, xueliuMatchManager.Instance.m_ActionMask);
                CardGroupManager.Instance.lastGangCardIndex = xueliuMatchManager.Instance.m_ActionMask;
                Debug.Log("比赛杠牌2:" + xueliuMatchManager.Instance.m_ActionMask);
            }
        }

        // Hides rather than destroys the prompt, as PengEvent and HUEvent do; QIEvent destroys it
        // instead.
        UIManage.Instance.HidePanel(this.gameObject);

    }

    void PengEvent(GameObject btn)
    {

        if (xueliuManager.Instance != null)
        {
            // Code 8 carries the current m_ActionMask as the tile; HUEvent does the same with code
            // 64.
            SendUtils.SendOpreate(8, xueliuManager.Instance.m_ActionMask);
        }
        else if (xueliuMatchManager.Instance != null)
        {
            SendUtils.SendOpreate(8, xueliuMatchManager.Instance.m_ActionMask);
        }
        UIManage.Instance.HidePanel(this.gameObject);
    }

    void HUEvent(GameObject btn)
    {
        if (xueliuManager.Instance != null)
        {
            SendUtils.SendOpreate(64, xueliuManager.Instance.m_ActionMask);
        }
        else if (xueliuMatchManager.Instance != null)
        {
            SendUtils.SendOpreate(64, xueliuMatchManager.Instance.m_ActionMask);
        }
        UIManage.Instance.HidePanel(this.gameObject);
    }

    /// <summary>
    /// Sends code 0. When it is the local player's turn, it calls SetPlayerTimer(0, ...) with
    /// AutoDaPai as callback, passing 3 when isHu is set and 20 otherwise. The prompt is then
    /// destroyed, not just hidden.
    /// </summary>
    void QIEvent(GameObject btn)        //放弃操作
    {
        if (xueliuManager.Instance != null)
        {
            SendUtils.SendOpreate(0, xueliuManager.Instance.m_ActionMask);

            if (xueliuManager.Instance.w_CurrentUser == DataManager.Instance.GameData.meChairID)
            {
                if (xueliuManager.Instance.isHu)
                {
                    xueliuManager.Instance.SetPlayerTimer(0, 3, xueliuManager.Instance.AutoDaPai);
                }
                else
                {
                    xueliuManager.Instance.SetPlayerTimer(0, 20, xueliuManager.Instance.AutoDaPai);
                }
            }
        }
        else if (xueliuMatchManager.Instance != null)
        {
            SendUtils.SendOpreate(0, xueliuMatchManager.Instance.m_ActionMask);

            if (xueliuMatchManager.Instance.w_CurrentUser == DataManager.Instance.GameData.meChairID)
            {
                if (xueliuMatchManager.Instance.isHu)
                {
                    xueliuMatchManager.Instance.SetPlayerTimer(0, 3, xueliuMatchManager.Instance.AutoDaPai);
                }
                else
                {
                    xueliuMatchManager.Instance.SetPlayerTimer(0, 20, xueliuMatchManager.Instance.AutoDaPai);
                }
            }
        }

        HideSelf();
    }


    /// <summary>
    /// Only activates buttons and never deactivates them, so the prefab must start with them
    /// hidden, and a reused prompt keeps buttons from earlier calls. Types: 0 btn_Peng; 1 btn_Peng
    /// and btn_Gang; 2 btn_HU; 3 btn_HU and btn_Peng; 4 btn_Gang; 5 btn_HU and btn_Gang; 6 all
    /// three. Other values show nothing, and btn_QI is never touched here.
    /// </summary>
    public void SetInfo(int type)
    {
        Type = type;
        if (Type == 0)
        {
            btn_Peng.SetActive(true);
        }
        else if (Type == 1)
        {
            btn_Peng.SetActive(true);
            btn_Gang.SetActive(true);
        }
        else if (Type == 2)
        {
            btn_HU.SetActive(true);
        }
        else if (Type == 3)
        {
            btn_HU.SetActive(true);
            btn_Peng.SetActive(true);
        }
        else if (Type == 4)
        {
            btn_Gang.SetActive(true);
        }
        else if (Type == 5)
        {
            btn_HU.SetActive(true);
            btn_Gang.SetActive(true);
        }
        else if (Type == 6)
        {
            btn_HU.SetActive(true);
            btn_Gang.SetActive(true);
            btn_Peng.SetActive(true);
        }
    }

    public void HideSelf()
    {
        if (this.gameObject != null)
        {
            NGUITools.Destroy(this.gameObject);
        }
    }
}
