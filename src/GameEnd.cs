/*
 * Fills and drives the end-of-round result panel. Start attaches the three button handlers and,
 * when a xueliuMatchManager exists, hides or moves the buttons according to
 * XueLiuGlobal.XueLiuServerType. A caller then passes the round's scores to setInfo. It reads
 * names, chair numbers and face IDs from xueliuManager if present, otherwise from
 * xueliuMatchManager, and copies the other seats' head textures from the table. The handlers use
 * the same manager, CardGroupManager and EventGameDispatcher to leave, ready up for another round
 * or change table.
 */
using UnityEngine;

public class GameEnd : MonoBehaviour
{
    private static GameEnd _instance;
    public GameObject btn_Exit;
    public GameObject btn_ReStart;
    public GameObject btn_ExchangeTable;
    public UILabel lTax;

    /// <summary>
    /// Row 3 of these label and image sets shows the local player; rows 0 to 2 show sGamePlayer,
    /// dGamePlayer and xGamePlayer in that order.
    /// </summary>
    public UILabel Score0;
    public UILabel Score1;
    public UILabel Score2;
    public UILabel Score3;

    public UILabel name0;
    public UILabel name1;
    public UILabel name2;
    public UILabel name3;

    public GameObject user0headimage;
    public GameObject user1headimage;
    public GameObject user2headimage;
    public GameObject user3headimage;

    public GameObject user0bg;
    public GameObject user1bg;
    public GameObject user2bg;
    public GameObject user3bg;

    public GameObject user0tiitle;
    public GameObject user1tiitle;
    public GameObject user2tiitle;
    public GameObject user3tiitle;

    public UILabel winScore;
    public UILabel loseScore;

    public UIFont winfont;
    public UIFont losefont;

    string headpath = string.Empty;
    public static GameEnd Instance
    {
        get { return _instance; }
    }
    void Awake()
    {
        // Only the first panel to wake is stored; a later one leaves Instance unchanged.
        if (_instance == null)
        {
            _instance = this;
           
        }
    }
    // Use this for initialization
    void Start()
    {
        if (btn_ReStart != null)
            UIEventListener.Get(btn_ReStart).onClick = ReStartEvent;
        
        if (btn_ExchangeTable != null)
        {
            UIEventListener.Get(btn_ExchangeTable).onClick = ExchangeTableEvent;
            if (Global.isTailor)
            {
                btn_ExchangeTable.SetActive(false);
            }
        }
        
        if (btn_Exit != null)
            UIEventListener.Get(btn_Exit).onClick = ExitEvent;

        // In match mode the change-table button is always hidden, and these lines use all three
        // button fields without the null checks above.
        if (xueliuMatchManager.Instance != null)
        {
            btn_ExchangeTable.SetActive(false);
            
            // Any server type other than 4 hides restart and moves exit into the change-table
            // slot; type 4 keeps both, placing restart 200 units left of that slot and moving exit
            // 200 units left of where it was.
            if (XueLiuGlobal.XueLiuServerType != 4L)
            {
                btn_ReStart.SetActive(false);
                btn_Exit.transform.localPosition = btn_ExchangeTable.transform.localPosition;
            }
            else
            {
                btn_ReStart.transform.localPosition = new Vector3(btn_ExchangeTable.transform.localPosition.x - 200f, btn_ExchangeTable.transform.localPosition.y, 0f);
                btn_Exit.transform.localPosition = new Vector3(btn_Exit.transform.localPosition.x - 200f, btn_Exit.transform.localPosition.y, 0f);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    

    /// <summary>
    /// Score is indexed by chair number, so it must cover the local chair and the three chairs
    /// taken from the manager; each long is cast to int, which keeps only the low 32 bits. With
    /// neither manager present the other names stay null and their scores stay 0, so those rows
    /// show '+ 0' as wins.
    /// </summary>
    public void setInfo(long[] Score, int ltax)
    {
        headpath = Application.persistentDataPath;
        // These locals shadow the label fields of the same names: local name0 is the own account
        // and goes to label name3, while locals name1 to name3 go to labels name0 to name2.
        string name0 = DataManager.Instance.UserData.dtp_user_accounts;
        int myScore = (int)Score[DataManager.Instance.GameData.meChairID];

        string name1 = null; string name2 = null; string name3 = null;
        int Scoreusser0 = 0; int Scoreusser1 = 0; int Scoreusser2 = 0;

        if (xueliuManager.Instance != null)
        {
            name1 = Utility.GetPlatfromEncodingString(xueliuManager.Instance.sGamePlayer.szName);
            name2 = Utility.GetPlatfromEncodingString(xueliuManager.Instance.dGamePlayer.szName);
            name3 = Utility.GetPlatfromEncodingString(xueliuManager.Instance.xGamePlayer.szName);
            Scoreusser0 = (int)Score[xueliuManager.Instance.sPlayer];
            Scoreusser1 = (int)Score[xueliuManager.Instance.dPlayer];
            Scoreusser2 = (int)Score[xueliuManager.Instance.xPlayer];
        }
        else if (xueliuMatchManager.Instance != null)
        {
            name1 = Utility.GetPlatfromEncodingString(xueliuMatchManager.Instance.sGamePlayer.szName);
            name2 = Utility.GetPlatfromEncodingString(xueliuMatchManager.Instance.dGamePlayer.szName);
            name3 = Utility.GetPlatfromEncodingString(xueliuMatchManager.Instance.xGamePlayer.szName);
            Scoreusser0 = (int)Score[xueliuMatchManager.Instance.sPlayer];
            Scoreusser1 = (int)Score[xueliuMatchManager.Instance.dPlayer];
            Scoreusser2 = (int)Score[xueliuMatchManager.Instance.xPlayer];
        }

        lTax.text = "本局服务费：" + ltax.ToString();


        // Zero counts as a win; on a loss the title sprite keeps its prefab setting and ToString
        // supplies the minus sign.
        if (myScore >= 0)
        {
            user3tiitle.GetComponent<UISprite>().spriteName = "wintitle";
            Score3.text = "+" + myScore.ToString();
            Score3.bitmapFont = winfont;
        }
        else
        {
            Score3.text = myScore.ToString();
            Score3.bitmapFont = losefont;
        }
        if (xueliuManager.Instance != null)
        {
            // Sex 1 picks the WT0 prefix, and face IDs up to 6 load a built-in texture, e.g. Sex 1
            // with wFaceID 3 loads Sprites/Texture/WT03. Higher face IDs load
            // persistentDataPath/head<userID>.jpg through DownLoadManager, but only if that file
            // exists; otherwise the texture is left as it was.
            string headurl = xueliuManager.Instance.Sex == 1 ? "WT0" : "MT0";
            int i = xueliuManager.Instance.player.wFaceID > 6 ? 1 : xueliuManager.Instance.player.wFaceID;
            headurl += i.ToString();
            if (xueliuManager.Instance.player.wFaceID <= 6)
            {
                user3headimage.GetComponent<UITexture>().mainTexture = Resources.Load("Sprites/Texture/" + headurl) as Texture;
            }
            else
            {
                if (System.IO.File.Exists(headpath + "/head" + DataManager.Instance.UserData.userID + ".jpg"))
                {
                    StartCoroutine(DownLoadManager.Instance.WaitLoad(headpath + "/head" + DataManager.Instance.UserData.userID + ".jpg", user3headimage));
                }
            }
        }
        else if (xueliuMatchManager.Instance != null)
        {
            string headurl = xueliuMatchManager.Instance.Sex == 1 ? "WT0" : "MT0";
            int i = xueliuMatchManager.Instance.CurrentPlayer.wFaceID > 6 ? 1 : xueliuMatchManager.Instance.CurrentPlayer.wFaceID;
            headurl += i.ToString();
            if (xueliuMatchManager.Instance.CurrentPlayer.wFaceID <= 6)
            {
                user3headimage.GetComponent<UITexture>().mainTexture = Resources.Load("Sprites/Texture/" + headurl) as Texture;
            }
            else
            {
                if (System.IO.File.Exists(headpath + "/head" + DataManager.Instance.UserData.userID + ".jpg"))
                {
                    StartCoroutine(DownLoadManager.Instance.WaitLoad(headpath + "/head" + DataManager.Instance.UserData.userID + ".jpg", user3headimage));
                }
            }
        }

        this.name3.text = name0;
        // e.g. myScore 10 with myfangpaoScore 4 shows 6 in winScore and 4 in loseScore.
        this.winScore.text = "胡分：" + (myScore - CardGroupManager.Instance.myfangpaoScore).ToString();
        this.loseScore.text = "放炮: " + CardGroupManager.Instance.myfangpaoScore.ToString();

        // The other rows use the wintag sprite and a '+ ' prefix with a space, unlike the local
        // row.
        if (Scoreusser0 >= 0)
        {
            user0tiitle.GetComponent<UISprite>().spriteName = "wintag";
            Score0.text = "+ " + Scoreusser0.ToString();
            Score0.bitmapFont = winfont;
        }
        else
        {
            Score0.text = Scoreusser0.ToString();
            Score0.bitmapFont = losefont;
        }
        this.name0.text = name1;
        // GameObject.Find only sees active objects, so Player1, Player2 and Player3 with HeadImage
        // children must be active when setInfo runs.
        user0headimage.GetComponent<UITexture>().mainTexture = GameObject.Find("Player1/HeadImage").GetComponent<UITexture>().mainTexture;


        if (Scoreusser1 >= 0)
        {
            user1tiitle.GetComponent<UISprite>().spriteName = "wintag";
            Score1.text = "+ " + Scoreusser1.ToString();
            Score1.bitmapFont = winfont;
        }
        else
        {
            Score1.text = Scoreusser1.ToString();
            Score1.bitmapFont = losefont;
        }
        this.name1.text = name2;
        user1headimage.GetComponent<UITexture>().mainTexture = GameObject.Find("Player2/HeadImage").GetComponent<UITexture>().mainTexture;

        if (Scoreusser2 >= 0)
        {
            user2tiitle.GetComponent<UISprite>().spriteName = "wintag";
            Score2.text = "+ " + Scoreusser2.ToString();
            Score2.bitmapFont = winfont;
        }
        else
        {
            Score2.text = Scoreusser2.ToString();
            Score2.bitmapFont = losefont;
        }
        this.name2.text = name3;
        user2headimage.GetComponent<UITexture>().mainTexture = GameObject.Find("Player3/HeadImage").GetComponent<UITexture>().mainTexture;
        
    }



    /// <summary>
    /// Does nothing if neither manager exists. In normal mode a live connection only sends the
    /// leave request, and a lost one calls Reback only when mGameStatus is 0. Match mode follows
    /// the same rule but also calls Reback right after sending.
    /// </summary>
    void ExitEvent(GameObject btn)
    {
        if (xueliuManager.Instance != null && xueliuMatchManager.Instance == null)
        {
            if (SocketManage.Instance.GetConnected())
            {
                xueliuManager.Instance.SendleftGame();
            }
            else
            {
                if (xueliuManager.Instance.mGameStatus == 0)
                {
                    xueliuManager.Instance.Reback();
                    return;
                }
            }
        }
        else if (xueliuMatchManager.Instance != null)
        {
            if (SocketManage.Instance.GetConnected())
            {
                xueliuMatchManager.Instance.SendleftGame();
                xueliuMatchManager.Instance.Reback();
            }
            else
            {
                if (xueliuMatchManager.Instance.mGameStatus == 0)
                {
                    xueliuMatchManager.Instance.Reback();
                    return;
                }
            }

        }
    }
    /// <summary>
    /// Sends ready and clears CardGroupManager first. Normal mode then clears the manager and hides
    /// the banker marker, keeping this panel. Match mode requests a table change, destroys the
    /// panel and unloads unused assets. HidePanel runs last in both cases.
    /// </summary>
    void ReStartEvent(GameObject btn)
    {
        SendUtils.SendUserReady();
        CardGroupManager.Instance.ClearData();
        if (xueliuManager.Instance != null && xueliuMatchManager.Instance == null)
        {
            xueliuManager.Instance.ClearData();
            xueliuManager.Instance.CurrentPlayerBanker.SetActive(false);
        }
        else if (xueliuMatchManager.Instance != null)
        {
            EventGameDispatcher.EventGameChangeTable();
            NGUITools.Destroy(this.gameObject);
            Resources.UnloadUnusedAssets();
        }
        UIManage.Instance.HidePanel(gameObject);
    }

    /// <summary>
    /// Unlike restart, this sends no ready signal and clears no manager data.
    /// </summary>
    void ExchangeTableEvent(GameObject btn)
    {
        EventGameDispatcher.EventGameChangeTable();
        NGUITools.Destroy(this.gameObject);
        Resources.UnloadUnusedAssets();
    }

}
